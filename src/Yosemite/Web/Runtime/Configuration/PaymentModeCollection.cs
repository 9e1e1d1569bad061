/*
 * Configuration collection of payment mode entries, each identified by its Controller value.
 */
using System.Configuration;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Configuration
{
    public class PaymentModeCollection : ConfigurationElementCollection
    {
        public PaymentModeElement this[int index]
        {
            get
            {
                return (PaymentModeElement)this.BaseGet(index);
            }
            set
            {
                this.BaseAdd(index, value);
            }
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new PaymentModeElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            // Only Controller forms the key, so entries with the same controller share one key.
            return ((PaymentModeElement)element).Controller;
        }
    }
}
