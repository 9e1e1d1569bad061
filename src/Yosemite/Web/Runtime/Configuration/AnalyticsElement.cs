/*
 * Configuration element for analytics, holding an optional tracking id and a nested collection of
 * virtual page entries.
 */
using System.Configuration;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Configuration
{
    public class AnalyticsElement : ConfigurationElement
    {
        private const string TrackingIdPropertyName = "trackingId";
        private const string VirtualPagesPropertyName = "virtualPages";

        [ConfigurationProperty(TrackingIdPropertyName, IsRequired = false)]
        public string TrackingId
        {
            get
            {
                return (string)this[TrackingIdPropertyName];
            }
            set { this[TrackingIdPropertyName] = value; }
        }

        /// <summary>
        /// Virtual pages are added with page child elements, reset with clear and dropped with
        /// remove, and each one is read as a PageElement.
        /// </summary>
        [ConfigurationProperty(VirtualPagesPropertyName, IsRequired = false)]
        [ConfigurationCollection(typeof(PageElement), AddItemName = "page", ClearItemsName = "clear", RemoveItemName = "remove")]
        public VirtualPagesCollection VirtualPages 
        {
            get
            {
                return (VirtualPagesCollection)this[VirtualPagesPropertyName];
            }
            set { this[VirtualPagesPropertyName] = value; }
        }
    }
}
