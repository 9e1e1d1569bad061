/*
 * Carries one placed order to the analytics view as flat strings and numbers. The order-level
 * fields give location, currency and totals, and Items holds the per-product entries.
 */
using System.Collections.Generic;
using System.Linq;

namespace Melreza.WebStore.Yosemite.Web.Models.Analytics
{
    /// <summary>
    /// Order data handed to the analytics tracker once an order is placed. Amounts are already
    /// formatted for the tracker.
    /// </summary>
    public class OrderTrackingViewModel
    {
        /// <summary>
        /// One product entry of the order; UnitPrice is a string like the order amounts, so callers
        /// format it before assigning.
        /// </summary>
        public class TrackingItemViewModel
        {
            public string SKU { get; set; }
            public int Quantity { get; set; }
            public string ProductName { get; set; }
            public string ProductDetails { get; set; }
            public string CatalogName { get; set; }
            public string CategoryName { get; set; }
            public string UnitPrice { get; set; }
        }

        private IEnumerable<TrackingItemViewModel> _items;

        public int OrderNumber { get; set; }
        public bool Tracked { get; set; }
        public string StoreName { get; set; }
        public string CityName { get; set; }
        public string RegionName { get; set; }
        public string CountryName { get; set; }
        public string CurrencyCode { get; set; }
        public string OrderTaxes { get; set; }
        public string OrderTotal { get; set; }
        public string ShippingTotal { get; set; }

        public IEnumerable<TrackingItemViewModel> Items
        {
            // Reads as an empty sequence when never set or set to null. The empty sequence is then
            // stored, so later reads return the same instance.
            get { return _items ?? (_items = Enumerable.Empty<TrackingItemViewModel>()); }
            set { _items = value; }
        }
    }
}
