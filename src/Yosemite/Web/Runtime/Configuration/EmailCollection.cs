/*
 * Configuration collection of template entries, each identified by its On value.
 */
using System.Configuration;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Configuration
{
    public class EmailCollection : ConfigurationElementCollection
    {
        public TemplateElement this[int index]
        {
            get
            {
                return (TemplateElement)this.BaseGet(index);
            }
            set
            {
                this.BaseAdd(index, value);
            }
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new TemplateElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            // Only On forms the key, so two templates with the same On value share one key no
            // matter their Code.
            return (element as TemplateElement).On;
        }
    }
}
