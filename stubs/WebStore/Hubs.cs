/* Stand-in for the store server's client library: its push hubs (WebStoreHubs, StoreHub), through which the server
   tells the site that the store's cache was reset. */
using System;

namespace Melreza.WebStore.Client
{
    public class WebStoreHubs
    {
        private readonly ILogger _logger;

        public WebStoreHubs(ILogger logger)
        {
            _logger = logger;
            Store = new StoreHub();
        }

        public StoreHub Store { get; private set; }

        /// <summary>
        /// Attaches the hubs to the store the settings name; in memory there is one store, and subscribers stay attached.
        /// </summary>
        public virtual void Reset(WebStoreContextSettings settings)
        {
            _logger.Log(LogLevel.Info, string.Format("Store hubs attached to store {0}", settings.StoreId));
        }
    }

    public class StoreHub
    {
        public event EventHandler<CacheClearedEventArgs> CacheCleared;

        /// <summary>
        /// The server's push when the store's cache is reset: tells every subscriber.
        /// </summary>
        public void ClearCache()
        {
            var handler = CacheCleared;
            if (handler != null)
            {
                handler(this, new CacheClearedEventArgs());
            }
        }

        public class CacheClearedEventArgs : EventArgs
        {
        }
    }
}
