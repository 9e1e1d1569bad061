using Melreza.WebStore.Yosemite.Web.Models.Shared;

namespace Melreza.WebStore.Yosemite.Web.Models.Checkout
{
	/// <summary>
	/// A shipping rate offered for one shipment.
	/// </summary>
	public class ShippingRateViewModel
	{
		public string Code { get; set; }
		public string Description { get; set; }
		public string Carrier { get; set; }
		public decimal Price { get; set; }
		public ImageViewModel Logo { get; set; }
	}
}
