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

		// A list, not Enumerable.Empty's read-only array: the model binder fills the collection it finds.
		public IEnumerable<ShippingRateSelection> ShippingRateSelections
		{
			get { return _shippingRateSelections ?? (_shippingRateSelections = new List<ShippingRateSelection>()); }
			set { _shippingRateSelections = value; }
		}
	}
}
