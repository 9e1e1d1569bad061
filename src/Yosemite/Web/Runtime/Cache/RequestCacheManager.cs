/*
 * Keeps cached values in HttpContext.Items, so entries last only for the request that was current
 * when the manager was built.
 */
using Melreza.WebStore.Yosemite.Web.Runtime.Configuration;
using Melreza.WebStore.Yosemite.Web.Runtime.Managers;
using System;
using System.Web;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Cache
{
    public class RequestCacheManager : CacheManagerBase
    {
        private HttpContext _httpContext;

        public RequestCacheManager(YosemiteConfiguration yosemiteConfiguration, Lazy<IUserContextManager> contextManager)
            : base(yosemiteConfiguration, contextManager)
        {
            // The context is captured once; outside a request HttpContext.Current is null, and any
            // later Get or Set then throws.
            _httpContext = HttpContext.Current;
        }

        protected override void Set(string cacheKey, object value)
        {
            // Storing null keeps the key with a null value, and GetOrAdd treats that as a miss.
            _httpContext.Items[cacheKey] = value;
        }

        protected override object Get(string cacheKey)
        {
            return _httpContext.Items[cacheKey];
            
        }
    }
}
