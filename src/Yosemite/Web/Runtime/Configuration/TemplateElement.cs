/*
 * Template entry that pairs a required On value with a required Code.
 */
using System.Configuration;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Configuration
{
    public class TemplateElement : ConfigurationElement
    {
        private const string OnPropertyName = "on";
        private const string CodePropertyName = "code";

        /// <summary>
        /// On is the key under which EmailCollection identifies the template.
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

        [ConfigurationProperty(CodePropertyName, IsRequired = true)]
        public string Code
        {
            get
            {
                return (string)this[CodePropertyName];
            }
            set { this[CodePropertyName] = value; }
        }
    }
}
