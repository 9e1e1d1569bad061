/*
 * Pairs a store Order with its billing and shipping addresses and the shipping rates to show with
 * it.
 */
using Melreza.WebStore.Services.Contract.Data.Store;
using Melreza.WebStore.Yosemite.Web.Models.Shared;
using System.Collections.Generic;
using System.Linq;

namespace Melreza.WebStore.Yosemite.Web.Models.Account
{
    public class OrderViewModel
    {
        private IEnumerable<OrderShippingRateViewModel> _shippingRates;

        public Order Order { get; set; }
        public AddressViewModel BillingAddress { get; set; }
        public AddressViewModel ShippingAddress { get; set; }
        public IEnumerable<OrderShippingRateViewModel> ShippingRates
        {
            // When no rates were assigned, the getter stores and returns an empty sequence, so the
            // view can loop over it even when the order has no rates.
            get { return _shippingRates ?? (_shippingRates = Enumerable.Empty<OrderShippingRateViewModel>()); }
            set { _shippingRates = value; }
        }
    }
}
