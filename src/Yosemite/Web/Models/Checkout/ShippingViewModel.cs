using System.Collections.Generic;
using System.Linq;

namespace Melreza.WebStore.Yosemite.Web.Models.Checkout
{
	/// <summary>
	/// Shipping step: for each shipment, the rates offered and the one chosen (posted back as
	/// ShippingRateSelections[i].OrderSubset.ShippingRateCode).
	/// </summary>
	public class ShippingViewModel
	{
		public class ShippingRateSelection
		{
			private IEnumerable<ShippingRateViewModel> _availableShippingRates;

			public OrderSubsetViewModel OrderSubset { get; set; }

			public IEnumerable<ShippingRateViewModel> AvailableShippingRates
			{
				get { return _availableShippingRates ?? (_availableShippingRates = Enumerable.Empty<ShippingRateViewModel>()); }
				set { _availableShippingRates = value; }
			}
		}

		private IEnumerable<ShippingRateSelection> _shippingRateSelections;

		public string TrackBackUrl { get; set; }

		public IEnumerable<ShippingRateSelection> ShippingRateSelections
		{
			get { return _shippingRateSelections ?? (_shippingRateSelections = Enumerable.Empty<ShippingRateSelection>()); }
			set { _shippingRateSelections = value; }
		}
	}
}
