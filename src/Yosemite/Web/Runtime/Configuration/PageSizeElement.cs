/*
 * Page size entry holding a required integer value and an optional default flag.
 */
using System.Configuration;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Configuration
{
    public class PageSizeElement : ConfigurationElement
    {
        private const string ValuePropertyName = "value";
        private const string IsDefaultPropertyName = "default";

        /// <summary>
        /// IsKey is set here, and AllowedPageSizesCollection also uses this value as its element
        /// key.
        /// </summary>
        [ConfigurationProperty(ValuePropertyName, IsRequired = true, IsKey = true)]
        public int Value
        {
            get { return (int)this[ValuePropertyName]; }
            set { this[ValuePropertyName] = value; }
        }

        /// <summary>
        /// False when the attribute is absent.
        /// </summary>
        [ConfigurationProperty(IsDefaultPropertyName, IsRequired = false, DefaultValue = "false")]
        public bool IsDefault
        {
            get { return (bool)this[IsDefaultPropertyName]; }
            set { this[IsDefaultPropertyName] = value; }
        }
    }
}
