/*
 * Configuration collection of per-country tax display entries, each identified by its country
 * code.
 */
using System.Configuration;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Configuration
{
    public class TaxDisplayingCollection : ConfigurationElementCollection
    {
        public CountryDisplayTaxElement this[int index]
        {
            get
            {
                return (CountryDisplayTaxElement)this.BaseGet(index);
            }
            set
            {
                this.BaseAdd(index, value);
            }
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new CountryDisplayTaxElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            // The country code is the key, so each code identifies one entry.
            return (element as CountryDisplayTaxElement).Code;
        }
    }
}
