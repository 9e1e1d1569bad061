/*
 * Builds the store-side objects for one fake request and wires them together the way the site
 * does. The objects refer to each other in a circle, so some take Lazy wrappers that read the
 * store's properties only when first used, after all the assignments in New are done.
 * BasketManager is never set here; the caller must assign it before any code asks the user context
 * for the basket.
 */
using System;
using System.Runtime.Caching;
using System.Web;
using Melreza.WebStore.Client;
using Melreza.WebStore.Yosemite.Web.Runtime.Cache;
using Melreza.WebStore.Yosemite.Web.Runtime.Logger;
using Melreza.WebStore.Yosemite.Web.Runtime.Managers;
using Melreza.WebStore.Yosemite.Web.Runtime.Notifiers;
using Melreza.WebStore.Yosemite.Web.Runtime.UserContext;

namespace Melreza.WebStore.Tests
{
    /// <summary>The store side of a request as the site joins it: store client, caches, store, user context and catalog managers.</summary>
    public class TestStore
    {
        public IStoreServiceClient StoreClient { get; private set; }
        public ObjectCacheManager Cache { get; private set; }
        public StoreContextManager StoreContextManager { get; private set; }
        public UserContextManager UserContextManager { get; private set; }
        public CatalogManager CatalogManager { get; private set; }
        public IBasketManager BasketManager { get; set; }

        public static TestStore New(string[] cacheProfiles = null)
        {
            var store = new TestStore();
            var http = TestHttp.NewContext();
            var configuration = TestConfig.Yosemite();
            // This reads store.UserContextManager when first used, but that property is assigned
            // only further down. The cache and the request cache must therefore not use it while
            // they are being constructed.
            var userContextManager = new Lazy<IUserContextManager>(() => store.UserContextManager);
            var context = new WebStoreContext(new WebStoreContextSettings(), new ServiceClientFactory(new DefaultBindingFactory(), new DefaultServiceUriResolver()));
            store.StoreClient = context.StoreClient;
            // With no profiles given, the cache uses "storeContextManager" and "long". Each call
            // of the factory creates a new MemoryCache named "store".
            store.Cache = new ObjectCacheManager(configuration, userContextManager, new ObjectCacheWrapper(() => new MemoryCache("store")), cacheProfiles ?? new[] { "storeContextManager", "long" });
            store.StoreContextManager = new StoreContextManager(store.StoreClient, store.Cache);
            // The session is taken from the fake HttpContext that TestHttp creates.
            var userContext = new SessionUserContext(new HttpContextWrapper(http));
            // The catalog and basket Lazy wrappers are read only when first used. Until the caller
            // sets BasketManager, the basket wrapper yields null.
            store.UserContextManager = new UserContextManager(configuration, userContext, new RequestCacheManager(configuration, userContextManager), store.StoreContextManager,
                new Lazy<ICatalogManager>(() => store.CatalogManager), new Lazy<IBasketManager>(() => store.BasketManager), http, new Notifier(userContext));
            store.CatalogManager = new CatalogManager(configuration, store.UserContextManager, store.Cache,
                new EnhancedCatalogServiceClient(new Lazy<IStoreServiceClient>(() => store.StoreClient), store.UserContextManager), new TraceLogger());
            return store;
        }
    }
}
