/*
 * Virtual page entry that maps a required On value to a required Url.
 */
using System.Configuration;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Configuration
{
    public class PageElement : ConfigurationElement
    {
        private const string OnPropertyName = "on";
        private const string UrlPropertyName = "url";

        /// <summary>
        /// Read as the page items of AnalyticsElement.VirtualPages.
        /// </summary>
        [ConfigurationProperty(OnPropertyName, IsRequired = true)]
        public string On
        {
            get
            {
                return (string)this[OnPropertyName];
            }
            set { this[OnPropertyName] = value; }
        }

        [ConfigurationProperty(UrlPropertyName, IsRequired = true)]
        public string Url
        {
            get 
            {
                return (string)this[UrlPropertyName];
            }
            set { this[UrlPropertyName] = value; }
        }
    }
}
