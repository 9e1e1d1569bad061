/*
 * Configuration collection of named cache profiles keyed by name, with a disabled flag and the
 * name of the default profile. DefaultCacheProfile resolves that name by a linear search over the
 * entries. ObjectCacheManager falls back to it when none of its listed profiles exists.
 */
using System.Configuration;
using System.Linq;
using System;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Configuration
{
    public class CacheProfileCollection : ConfigurationElementCollection
    {
        private const string DisabledPropertyName = "disabled";
        private const string DefaultCacheProfileNamePropertyName = "default";

        [ConfigurationProperty(DisabledPropertyName, IsRequired=false, DefaultValue=false)]
        public bool Disabled
        {
            get
            {
                return (bool)this[DisabledPropertyName];
            }
            set
            {
                this[DisabledPropertyName] = value;
            }
        }

        /// <summary>
        /// When the attribute is absent the name is "medium", so a profile with that name must be
        /// configured or the default attribute must be set.
        /// </summary>
        [ConfigurationProperty(DefaultCacheProfileNamePropertyName, IsRequired = false, DefaultValue = "medium")]
        public string DefaultCacheProfileName
        {
            get
            {
                return (string)this[DefaultCacheProfileNamePropertyName];
            }
            set
            {
                this[DefaultCacheProfileNamePropertyName] = value;
            }
        }

        /// <summary>
        /// Default cache profile
        /// </summary>
        public CacheProfileElement DefaultCacheProfile
        {
            get
            {
                // Names are compared with string ==, which is an exact, case-sensitive match.
                var defaultCache = this.Cast<CacheProfileElement>().FirstOrDefault(c => c.Name == DefaultCacheProfileName);
                if (defaultCache == null)
                {
                    // The exception is thrown on every access when no profile matches; for
                    // example, default "medium" with only "short" and "long" configured.
                    throw new ArgumentException(String.Format("Default cache policy '{0}' not found", DefaultCacheProfileName));
                }
                return defaultCache;
            }
        }

        public CacheProfileElement this[int index]
        {
            get
            {
                return (CacheProfileElement)this.BaseGet(index);
            }
            set
            {
                // BaseAdd with an index inserts the element and does not overwrite the one already
                // there.
                this.BaseAdd(index, value);
            }
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new CacheProfileElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            // The profile name is the key that identifies each entry in the collection.
            return (element as CacheProfileElement).Name;
        }
    }
}
