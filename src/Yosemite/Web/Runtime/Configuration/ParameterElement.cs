/*
 * Name and value pair used as a parameter child of a preload request entry.
 */
using System.Configuration;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Configuration
{
    public class ParameterElement : ConfigurationElement
    {
        private const string NamePropertyName = "name";
        private const string ValuePropertyName = "value";

        /// <summary>
        /// The name keys the entry within its RequestElement, and PreLoadCollection joins both name
        /// and value into its own key.
        /// </summary>
        [ConfigurationProperty(NamePropertyName, IsRequired = true, IsKey = true)]
        public string Name
        {
            get
            {
                return (string)this[NamePropertyName];
            }
            set { this[NamePropertyName] = value; }
        }

        [ConfigurationProperty(ValuePropertyName, IsRequired = true)]
        public string Value
        {
            get
            {
                return (string)this[ValuePropertyName];
            }
            set { this[ValuePropertyName] = value; }
        }
    }
}
