/*
 * Stores values in the System.Runtime.Caching ObjectCache that an injected wrapper exposes, giving
 * each entry an expiration from the configured cache profiles. The policy comes from the first
 * name in the profile list that exists in configuration. If none of those names exists, the
 * collection's default profile is used. Storing null removes the entry instead of writing it.
 * Reset hands off to the wrapper, which swaps in a new cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melreza.WebStore.Yosemite.Web.Runtime.Managers;
using System.Runtime.Caching;
using Melreza.WebStore.Yosemite.Web.Runtime.Configuration;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Cache
{
    public class ObjectCacheManager : CacheManagerBase
    {
        private readonly IObjectCacheWrapper _cacheWrapper;
        private readonly object _lock=new object();
        
        /// <summary>
        /// profiles to use
        /// </summary>
        private readonly string[] _cacheProfiles;

        /// <summary>
        /// yosemite settings
        /// </summary>
        private readonly YosemiteConfiguration _yosemiteConfiguration;

        /// <summary>
        /// Get the current cache manager
        /// </summary>
        protected ObjectCache Cache
        {
            get
            {
                // The cache is read through the wrapper on every access, so calls made after a
                // Reset use the new instance.
                return _cacheWrapper.Cache;
            }
        }

        public ObjectCacheManager(YosemiteConfiguration yosemiteConfiguration, Lazy<IUserContextManager> contextManager, IObjectCacheWrapper cacheWrapper, string[] cacheProfiles)
            : base(yosemiteConfiguration, contextManager)
        {
            _cacheWrapper = cacheWrapper;
            _cacheProfiles = cacheProfiles;
            // This class keeps its own reference because the base class field is private.
            _yosemiteConfiguration = yosemiteConfiguration;
        }

        /// <summary>
        /// Get CacheItemPolicy
        /// </summary>
        /// <returns></returns>
        private CacheItemPolicy GetCacheItemPolicy()
        {
            // Profile names are tried in array order and the first configured one wins; names with
            // no matching profile are skipped.
            foreach (var cacheProfileName in _cacheProfiles)
            {
                var cacheProfileElement = _yosemiteConfiguration.Caches.Cast<CacheProfileElement>().FirstOrDefault(c => c.Name == cacheProfileName);
                if (cacheProfileElement != null)
                { 
                    return GetCacheItemPolicy(cacheProfileElement);
                }
            }
            // If no listed name matches, the default profile is used, and DefaultCacheProfile
            // throws ArgumentException when that profile is also missing.
            return GetCacheItemPolicy(_yosemiteConfiguration.Caches.DefaultCacheProfile);
        }

        /// <summary>
        /// Get cache item policy for the given profile
        /// </summary>
        /// <param name="cacheProfileElement"></param>
        /// <returns></returns>
        private CacheItemPolicy GetCacheItemPolicy(CacheProfileElement cacheProfileElement)
        {
            // A new policy is built for every store, because an absolute expiration depends on the
            // time of that store.
            CacheItemPolicy itemPolicy = new CacheItemPolicy();
            if (cacheProfileElement.IsSlidingExpiration)
            {
                // With a sliding profile, the entry expires once Duration passes without an
                // access.
                itemPolicy.SlidingExpiration = cacheProfileElement.Duration;
            }
            else
            {
                // With an absolute profile, the expiry is fixed at store time; for example, a
                // duration of 00:10:00 stored at 12:00 expires at 12:10.
                itemPolicy.AbsoluteExpiration = DateTimeOffset.Now.Add(cacheProfileElement.Duration);
            }
            return itemPolicy;
        }

        protected override void Set(string cacheKey, object value)
        {
            if (value == null)
            {
                // Removing the entry means a later Get returns null, so GetOrAdd runs create again
                // for this key.
                Cache.Remove(cacheKey);
                return;
            }
            // Set replaces a live value under the same key.
            Cache.Set(cacheKey, value, GetCacheItemPolicy());
        }

        protected override object Get(string cacheKey)
        {
            // The indexer returns null when the key is absent or has expired.
            return Cache[cacheKey];
        }

        public override void Reset()
        {
            _cacheWrapper.Reset();
        }
    }
}
