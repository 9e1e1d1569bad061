/*
 * Configuration collection of page size entries keyed by their integer value, plus an allowAll
 * attribute that is true when absent.
 */
using System.Configuration;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Configuration
{
    public class AllowedPageSizesCollection : ConfigurationElementCollection
    {
        private const string AllowAllPropertyName = "allowAll";

        [ConfigurationProperty(AllowAllPropertyName, IsRequired = false, DefaultValue = "true")]
        public bool AllowAll
        {
            get
            {
                return (bool) this[AllowAllPropertyName];
            }
            set
            {
                this[AllowAllPropertyName] = value;
            }
        }

        public PageSizeElement this[int index]
        {
            get
            {
                return (PageSizeElement)this.BaseGet(index);
            }
            set
            {
                // BaseAdd with an index inserts the element at that position and does not
                // overwrite the one already there.
                this.BaseAdd(index, value);
            }
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new PageSizeElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            // The size number itself is the key, so two entries with the same size share one key.
            return ((PageSizeElement)element).Value;
        }
    }
}
