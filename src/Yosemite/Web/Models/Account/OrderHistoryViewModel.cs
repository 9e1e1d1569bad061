/*
 * Wraps one order's display data: its number, status, creation date and tracking numbers.
 */
using Melreza.WebStore.Services.Contract.Data.Store;
using System.Collections.Generic;
using System.Linq;

namespace Melreza.WebStore.Yosemite.Web.Models.Account
{
    public class OrderHistoryViewModel
    {
        public OrderViewModel Order { get; set; }

        public class OrderViewModel
        {
            private IEnumerable<string> _trackingNumbers;

            public int OrderNumber { get; set; }
            public OrderStatus Status { get; set; }
            public System.DateTimeOffset CreationDate { get; set; }
            public IEnumerable<string> TrackingNumbers
            {
                // An unset or null list is replaced by an empty sequence and stored, so a view can
                // enumerate the tracking numbers without a null check.
                get { return _trackingNumbers ?? (TrackingNumbers = Enumerable.Empty<string>()); }
                set { _trackingNumbers = value; }
            }
        }
    }
}
