/*
 * Account details for the checkout recap; GenderId is a byte, 0 to 255.
 */
namespace Melreza.WebStore.Yosemite.Web.Models.Checkout
{
	public class AuthenticationRecapViewModel
	{
		public string Email { get; set; }

		public byte GenderId { get; set; }

		public string LastName { get; set; }

		public string FirstName { get; set; }

		public string MiddleName { get; set; }
	}
}
