/*
 * Checks that a cache reset pushed through the store hub reaches the site and empties its object
 * cache. The test builds a Ninject kernel that binds the test store's cache and a logger recording
 * each message as level and text. It loads the client and site modules and makes the resolver the
 * client's global one before CacheConfig.Start. It then pushes resets until the logger shows one
 * was handled.
 */
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Diagnostics;
using Melreza.WebStore.Client;
using Melreza.WebStore.Yosemite.Web.App_Start;
using Melreza.WebStore.Yosemite.Web.Runtime.Cache;
using Melreza.WebStore.Yosemite.Web.Runtime.Ninject;
using Ninject;
using Xunit;

namespace Melreza.WebStore.Tests
{
    public class CacheConfigTests
    {
        private class RecordingLogger : ILogger
        {
            /// <summary>
            /// A concurrent queue, since messages may arrive from the background task while the
            /// test polls.
            /// </summary>
            public readonly ConcurrentQueue<string> Messages = new ConcurrentQueue<string>();
            /// <summary>
            /// Each entry is the level followed by the message, which is the form the test searches
            /// for.
            /// </summary>
            public void Log(LogLevel level, string message) { Messages.Enqueue(level + " " + message); }
        }

        [Fact]
        public void AStoreCacheResetPushedThroughTheStoreHubClearsTheObjectCache()
        {
            var store = TestStore.New();
            var logger = new RecordingLogger();
            var kernel = new StandardKernel();
            var resolver = new NinjectDependencyResolver(kernel);
            kernel.Bind<IDependencyResolver>().ToConstant(resolver);
            kernel.Bind<ILogger>().ToConstant(logger);
            kernel.Bind<ObjectCacheManager>().ToConstant(store.Cache);
            resolver.LoadModules(new WebStoreClientDependencyModule(), new DependencyModule());
            Client.DependencyResolver.Instance = resolver;
            // A value stored before the reset, which GetOrAdd must no longer find afterwards.
            store.Cache.Set("old", "key");

            CacheConfig.Start();
            // The subscription is made on a background task: push until it is heard.
            var watch = Stopwatch.StartNew();
            // Pushes every 10 ms for at most 5 seconds. Pushes sent before the subscription exists
            // go unheard, so the push is repeated.
            while (!logger.Messages.Contains("Info CacheConfig.CacheCleared") && watch.ElapsedMilliseconds < 5000)
            {
                WebStoreContextBase.Hubs.Store.ClearCache();
                Thread.Sleep(10);
            }

            Assert.Contains("Info CacheConfig.CacheCleared", logger.Messages);
            // GetOrAdd returns the new value only if the old entry under key was cleared.
            Assert.Equal("new", store.Cache.GetOrAdd(() => "new", "key"));
        }
    }
}
