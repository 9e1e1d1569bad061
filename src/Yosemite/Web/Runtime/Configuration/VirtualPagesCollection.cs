/*
 * Configuration collection whose entries are PageElement objects identified by their On value,
 * which is what <remove> is matched against.
 */
using System.Configuration;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Configuration
{
    public class VirtualPagesCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new PageElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((PageElement)element).On;
        }
    }
}
