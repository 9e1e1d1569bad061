/*
 * Configuration collection of requests to preload, together with attributes that control the run:
 * strategy, on/off switches, parallelism, domain, data store name and restart after cache
 * clearing. Each request entry is keyed by its controller, action and parameters, so the same
 * action with different parameters appears as separate entries.
 */
using System.Configuration;
using System.Linq;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Configuration
{
    public class PreLoadCollection : ConfigurationElementCollection
    {
        private const string ForcePropertyName = "force";
        private const string DomainPropertyName = "domain";
        private const string EnabledPropertyName = "enabled";
        private const string StrategyPropertyName = "strategy";
        private const string StartOnCacheClearedPropertyName = "startOnCacheCleared";
        private const string RemotePreloadEnabledPropertyName = "remotePreloadEnabled";
        private const string MaxDegreeOfParallelismPropertyName = "maxDegreeOfParallelism";
        private const string DataStoreConfigurationPropertyName = "dataStoreConfiguration";

        /// <summary>
        /// BaseAdd with an index inserts the request at that position and does not overwrite the
        /// one already there.
        /// </summary>
        public RequestElement this[int index]
        {
            get
            {
                return (RequestElement)this.BaseGet(index);
            }
            set
            {
                this.BaseAdd(index, value);
            }
        }

        /// <summary>
        /// No default is set, so the value is whatever the configuration system gives for an absent
        /// string attribute.
        /// </summary>
        [ConfigurationProperty(StrategyPropertyName, IsRequired = false)]
        public string Strategy
        {
            get { return (string)this[StrategyPropertyName]; }
            set { this[StrategyPropertyName] = value; }
        }

        /// <summary>
        /// True when absent.
        /// </summary>
        [ConfigurationProperty(EnabledPropertyName, IsRequired = false, DefaultValue = true)]
        public bool Enabled
        {
            get { return (bool)this[EnabledPropertyName]; }
            set { this[EnabledPropertyName] = value; }
        }

        /// <summary>
        /// False when absent.
        /// </summary>
        [ConfigurationProperty(ForcePropertyName, IsRequired = false, DefaultValue = false)]
        public bool Force
        {
            get { return (bool)this[ForcePropertyName]; }
            set { this[ForcePropertyName] = value; }
        }

        /// <summary>
        /// 4 when the attribute is absent.
        /// </summary>
        [ConfigurationProperty(MaxDegreeOfParallelismPropertyName, IsRequired = false, DefaultValue = 4)]
        public int MaxDegreeOfParallelism
        {
            get { return (int)this[MaxDegreeOfParallelismPropertyName]; }
            set { this[MaxDegreeOfParallelismPropertyName] = value; }
        }

        [ConfigurationProperty(DomainPropertyName, IsRequired = false)]
        public string Domain
        {
            get { return (string)this[DomainPropertyName]; }
            set { this[DomainPropertyName] = value; }
        }

        /// <summary>
        /// False when absent.
        /// </summary>
        [ConfigurationProperty(RemotePreloadEnabledPropertyName, IsRequired = false, DefaultValue = false)]
        public bool RemotePreloadEnabled
        {
            get { return (bool)this[RemotePreloadEnabledPropertyName]; }
            set { this[RemotePreloadEnabledPropertyName] = value; }
        }

        /// <summary>
        /// "default" when absent.
        /// </summary>
        [ConfigurationProperty(DataStoreConfigurationPropertyName, IsRequired=false, DefaultValue = "default")]
        public string DataStoreConfiguration
        {
            get { return (string)this[DataStoreConfigurationPropertyName]; }
            set { this[DataStoreConfigurationPropertyName] = value; }
        }

        /// <summary>
        /// True when absent.
        /// </summary>
        [ConfigurationProperty(StartOnCacheClearedPropertyName, IsRequired = false, DefaultValue = true)]
        public bool StartOnCacheCleared
        {
            get { return (bool)this[StartOnCacheClearedPropertyName]; }
            set { this[StartOnCacheClearedPropertyName] = value; }
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new RequestElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            var requestElement = (RequestElement)element;

            // The key joins controller, action and then each parameter's name and value with "|";
            // for example, Product, Detail and id=5 give "Product|Detail|id|5".
            return string.Join("|", new[] { requestElement.Controller, requestElement.Action }
                .Concat(
                    requestElement.OfType<ParameterElement>().SelectMany(pe => new[] { pe.Name, pe.Value })
                ));
        }
    }
}
