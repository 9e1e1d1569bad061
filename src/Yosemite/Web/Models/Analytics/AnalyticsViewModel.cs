/*
 * Holds the analytics tracking identifier passed to a view.
 */
namespace Melreza.WebStore.Yosemite.Web.Models.Analytics
{
    public class AnalyticsViewModel
    {
        public string TrackingId { get; set; }
    }
}
