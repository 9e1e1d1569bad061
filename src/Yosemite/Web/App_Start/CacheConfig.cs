/*
 * Listens in the background for the store hub's cache-cleared event and answers it by resetting
 * the object cache manager taken from the dependency resolver. Start hands the subscription to a
 * thread-pool task, so it returns before the handler is attached, and a failure to subscribe is
 * only logged. Each event resolves the logger and cache manager afresh. A manager whose Reset
 * throws NotImplementedException is logged as unsupported, and any other failure is logged as a
 * general clearing error.
 */
using Melreza.WebStore.Yosemite.Web.Runtime.Cache;
using System;
using System.Threading.Tasks;

namespace Melreza.WebStore.Yosemite.Web.App_Start
{
    public class CacheConfig
    {
        private static Action ProcessStoreCacheCleaned;

        public static void Start()
        {
            // Returns at once, and the handler is attached later on a pool thread, so a
            // cache-cleared event raised before then finds no subscriber.
            Task.Run(() =>
            {
                var logger = Client.DependencyResolver.Instance.Resolve<Client.ILogger>();
                try
                {
                    logger.Log(Client.LogLevel.Debug, "CacheConfig.Start");
                    Client.WebStoreContextBase.Hubs.Store.CacheCleared += new EventHandler<Client.StoreHub.CacheClearedEventArgs>(Store_CacheCleared);
                }
                catch (Exception ex)
                {
                    logger.Log(Client.LogLevel.Error, "Error while subscribing to CacheCleared event of the StoreHub.\r\n" + ex.ToString());
                }
            });
        }

        private static void Store_CacheCleared(object sender, Client.StoreHub.CacheClearedEventArgs e)
        {
            var logger = Client.DependencyResolver.Instance.Resolve<Client.ILogger>();
            try
            {
                ICacheManager cacheManager = Client.DependencyResolver.Instance.Resolve<ObjectCacheManager>();
                try
                {
                    cacheManager.Reset();
                    logger.Log(Client.LogLevel.Info, "CacheConfig.CacheCleared");
                }
                catch (NotImplementedException)
                {
                    logger.Log(Client.LogLevel.Error, string.Format("The cache manager instance doesn't support Reset method. CacheManager type : '{0}'", cacheManager.GetType().ToString()));
                }
            }
            catch (Exception ex)
            {
                logger.Log(Client.LogLevel.Error, "Error while clearing cache.\r\n" + ex.ToString());
            }

        }
    }
}
