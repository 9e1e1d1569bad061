/*
 * One checkout line item with price, quantity and subtotal; SubTotal is stored as given and is not
 * computed from Price times Quantity here.
 */
using Melreza.WebStore.Yosemite.Web.Models.Shared;

namespace Melreza.WebStore.Yosemite.Web.Models.Checkout
{
	public class LineItemViewModel
	{
		public string SKU { get; set; }
		public string Name { get; set; }
		public decimal Price { get; set; }
		public int Quantity { get; set; }
		public decimal SubTotal { get; set; }
		public string CatalogCode { get; set; }
		public string CatalogName { get; set; }
		public ImageViewModel Image { get; set; }
	}
}
