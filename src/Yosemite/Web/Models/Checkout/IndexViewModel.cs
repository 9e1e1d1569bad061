/*
 * Holds the authentication, addresses and shipping virtual page strings for checkout.
 */
using System.Web;

namespace Melreza.WebStore.Yosemite.Web.Models.Checkout
{
	public class IndexViewModel
	{
		public string AuthenticationVirtualPage { get; set; }
		public string AddressesVirtualPage { get; set; }
		public string ShippingVirtualPage { get; set; }
	}
}
