/*
 * Configuration element that is itself a collection. Its required controller attribute names the
 * controller that takes the payment, and its child elements become PaymentModeParameterElement
 * entries identified by Key.
 */
using System.Configuration;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Configuration
{
    /// <summary>
    /// A payment mode: the controller that takes the payment and its parameters (key, value).
    /// </summary>
    public class PaymentModeElement : ConfigurationElementCollection
    {
        private const string ControllerPropertyName = "controller";

        /// <summary>
        /// IsRequired makes the configuration system fail to load a payment element that has no
        /// controller attribute.
        /// </summary>
        [ConfigurationProperty(ControllerPropertyName, IsRequired = true)]
        public string Controller
        {
            get { return (string)this[ControllerPropertyName]; }
            set { this[ControllerPropertyName] = value; }
        }

        public PaymentModeElement()
        {
            ClearElementName = "clear";
            AddElementName = "parameter";
            RemoveElementName = "remove";
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new PaymentModeParameterElement();
        }

        /// <summary>
        /// Key identifies a parameter; a &lt;remove&gt; is matched against entries by this value.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((PaymentModeParameterElement)element).Key;
        }
    }
}
