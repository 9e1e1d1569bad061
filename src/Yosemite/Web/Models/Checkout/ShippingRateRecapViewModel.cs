namespace Melreza.WebStore.Yosemite.Web.Models.Checkout
{
	/// <summary>
	/// The shipping rate chosen for one shipment, with that shipment.
	/// </summary>
	public class ShippingRateRecapViewModel : ShippingRateViewModel
	{
		public OrderSubsetViewModel OrderSubset { get; set; }
	}
}
