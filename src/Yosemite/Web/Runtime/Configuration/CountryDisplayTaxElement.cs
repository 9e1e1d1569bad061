/*
 * Configuration entry that pairs a country code with a display flag; both attributes are required,
 * so an entry missing either one fails to load.
 */
using System.Configuration;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Configuration
{
    public class CountryDisplayTaxElement : ConfigurationElement
    {
        private const string DisplayPropertyName = "display";
        private const string CountryCodePropertyName = "code";

        /// <summary>
        /// This code is the key under which TaxDisplayingCollection identifies the entry.
        /// </summary>
        [ConfigurationProperty(CountryCodePropertyName, IsRequired = true)]
        public string Code {
            get
            {
                return (string)this[CountryCodePropertyName];
            }
            set
            {
                this[CountryCodePropertyName] = value;
            }
        }

        [ConfigurationProperty(DisplayPropertyName, IsRequired = true)]
        public bool Display {
            get
            {
                return (bool)this[DisplayPropertyName];
            }
            set
            {
                this[DisplayPropertyName] = value;
            }
        }
    }
}
