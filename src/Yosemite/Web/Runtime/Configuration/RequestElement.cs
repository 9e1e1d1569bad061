/*
 * A preload request that is itself a collection of parameter children keyed by name, carrying a
 * required controller and action plus a loadFirst flag.
 */
using System.Configuration;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Configuration
{
    public class RequestElement : ConfigurationElementCollection
    {
        private const string ActionPropertyName = "action";
        private const string LoadFirstAttributeName = "loadFirst";
        private const string ControllerPropertyName = "controller";

        public ParameterElement this[int index]
        {
            get
            {
                return (ParameterElement)this.BaseGet(index);
            }
            set
            {
                this.BaseAdd(index, value);
            }
        }

        [ConfigurationProperty(ControllerPropertyName, IsRequired=true)]
        public string Controller
        {
            get { return (string)this[ControllerPropertyName]; }
            set { this[ControllerPropertyName] = value; }
        }

        [ConfigurationProperty(ActionPropertyName, IsRequired=true)]
        public string Action
        {
            get { return (string)this[ActionPropertyName]; }
            set { this[ActionPropertyName] = value; }
        }

        /// <summary>
        /// False when absent.
        /// </summary>
        [ConfigurationProperty(LoadFirstAttributeName, IsRequired = false, DefaultValue = false)]
        public bool LoadFirst
        {
            get { return (bool)this[LoadFirstAttributeName]; }
            set { this[LoadFirstAttributeName] = value; }
        }

        /// <summary>
        /// Sets the child element names, so parameters are written as parameter elements, with
        /// clear and remove to reset or drop them.
        /// </summary>
        public RequestElement()
        {
            ClearElementName = "clear";
            AddElementName = "parameter";
            RemoveElementName = "remove";
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new ParameterElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            // The parameter name is the key, so each name identifies one parameter within a
            // request.
            return ((ParameterElement)element).Name;
        }
    }
}
