/*
 * Title, description and Open Graph data for a product list page.
 */
using Melreza.WebStore.Yosemite.Web.Models.Shared;

namespace Melreza.WebStore.Yosemite.Web.Models.Catalog
{
	public class ProductListSEOViewModel
	{
		public string Title { get; set; }
		public string Description { get; set; }
		public OpenGraphViewModel OpenGraph { get; set; }
	}
}
