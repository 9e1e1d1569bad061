/*
 * Minimal product card for a linked product: identifiers, name, image and price, with no
 * collections or computed members.
 */
using Melreza.WebStore.Yosemite.Web.Models.Shared;

namespace Melreza.WebStore.Yosemite.Web.Models.Catalog
{
	public class LinkedProductViewModel
	{
		public string SKU { get; set; }
		public string Name { get; set; }
		public string BrandCode { get; set; }
		public string CatalogCode { get; set; }
		public ImageViewModel Image { get; set; }
		public PriceViewModel Price { get; set; }
	}
}
