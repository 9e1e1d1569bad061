/*
 * Passes a hash, a tracking URL and a payment mode to a view, with no validation or logic.
 */
namespace Melreza.WebStore.Yosemite.Web.Models.Analytics
{
    public class PaymentTrackingViewModel
    {
        public string Hash { get; set; }
        public string TrackUrl { get; set; }
        public string PaymentMode { get; set; }
    }
}
