/*
 * Configuration entry that pairs a required key with a required value.
 */
using System.Configuration;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Configuration
{
    public class PaymentModeParameterElement : ConfigurationElement
    {
        private const string KeyPropertyName = "key";
        private const string ValuePropertyName = "value";

        /// <summary>
        /// Marked as the key attribute, so the key names the entry.
        /// </summary>
        [ConfigurationProperty(KeyPropertyName, IsKey = true, IsRequired = true)]
        public string Key
        {
            get { return (string)this[KeyPropertyName]; }
            set { this[KeyPropertyName] = value; }
        }

        [ConfigurationProperty(ValuePropertyName, IsRequired = true)]
        public string Value
        {
            get { return (string)this[ValuePropertyName]; }
            set { this[ValuePropertyName] = value; }
        }
    }
}
