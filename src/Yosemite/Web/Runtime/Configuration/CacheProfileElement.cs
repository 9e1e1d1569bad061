/*
 * One named cache profile with a required name and duration and an optional sliding flag, which
 * ObjectCacheManager turns into a CacheItemPolicy.
 */
using System;
using System.Configuration;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Configuration
{
    public class CacheProfileElement : ConfigurationElement
    {
        private const string NamePropertyName = "name";
        private const string DurationPropertyName = "duration";
        private const string IsSlidingExpirationPropertyName = "isSlidingExpiration";

        [ConfigurationProperty(NamePropertyName, IsRequired = true)]
        public string Name
        {
            get
            {
                return (string)this[NamePropertyName];
            }
            set
            {
                this[NamePropertyName] = value;
            }
        }

        /// <summary>
        /// Parsed as a TimeSpan, so "00:05:00" is five minutes; it is used either as the sliding
        /// window or as the offset from store time.
        /// </summary>
        [ConfigurationProperty(DurationPropertyName, IsRequired = true)]
        public TimeSpan Duration
        {
            get
            {
                return (TimeSpan)this[DurationPropertyName];
            }
            set
            {
                this[DurationPropertyName] = value;
            }
        }

        /// <summary>
        /// False when absent, which makes ObjectCacheManager use an absolute expiration.
        /// </summary>
        [ConfigurationProperty(IsSlidingExpirationPropertyName, DefaultValue=false, IsRequired=false)]
        public bool IsSlidingExpiration
        {
            get { return (bool)this[IsSlidingExpirationPropertyName]; }
            set { this[IsSlidingExpirationPropertyName] = value; }
        }
    }
}
