using System.Collections.Generic;
using System.Linq;

namespace Melreza.WebStore.Yosemite.Web.Models.Checkout
{
	/// <summary>
	/// Recap of the chosen shipping rates, one per shipment.
	/// </summary>
	public class ShippingRecapViewModel
	{
		private IEnumerable<ShippingRateRecapViewModel> _shippingRateRecaps;

		public IEnumerable<ShippingRateRecapViewModel> ShippingRateRecaps
		{
			get { return _shippingRateRecaps ?? (_shippingRateRecaps = Enumerable.Empty<ShippingRateRecapViewModel>()); }
			set { _shippingRateRecaps = value; }
		}
	}
}
