/*
 * Carries only the tracking URL for the checkout account edit view.
 */
using System.Web;

namespace Melreza.WebStore.Yosemite.Web.Models.Checkout
{
	public class EditAccountViewModel
	{
		public string TrackUrl { get; set; }
	}
}
