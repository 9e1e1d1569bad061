/*
 * Billing and shipping addresses shown in a checkout recap; either may be null.
 */
using Melreza.WebStore.Yosemite.Web.Models.Shared;

namespace Melreza.WebStore.Yosemite.Web.Models.Checkout
{
	public class AddressesRecapViewModel
	{
		public AddressViewModel BillingAddress { get; set; }
		public AddressViewModel ShippingAddress { get; set; }
	}
}
