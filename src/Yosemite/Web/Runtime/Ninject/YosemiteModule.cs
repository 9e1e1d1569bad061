using System;
using System.Configuration;
using System.Reflection;
using System.Runtime.Caching;
using System.ServiceModel;
using System.Web;
using System.Web.Hosting;
using Melreza.WebStore.Client;
using Melreza.WebStore.Client.Melreza_WebStore_Extensions_AdaptiveImages;
using Melreza.WebStore.Yosemite.Web.Runtime.Cache;
using Melreza.WebStore.Yosemite.Web.Runtime.Configuration;
using Melreza.WebStore.Yosemite.Web.Runtime.Logger;
using Melreza.WebStore.Yosemite.Web.Runtime.Managers;
using Melreza.WebStore.Yosemite.Web.Runtime.Notifier;
using Melreza.WebStore.Yosemite.Web.Runtime.Providers;
using Melreza.WebStore.Yosemite.Web.Runtime.UserContext;
using global::Ninject;
using global::Ninject.Activation;
using global::Ninject.Modules;
using global::Ninject.Parameters;
using global::Ninject.Web.Common;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Ninject
{
    /// <summary>
    /// Binds what the site's controllers, managers, providers and filters ask for. The setup area's module loads after
    /// this one and rebinds IStoreContextManager.
    /// </summary>
    public class YosemiteModule : NinjectModule
    {
        public override void Load()
        {
            // Configuration and logging
            Bind<YosemiteConfiguration>().ToMethod(c => (YosemiteConfiguration)ConfigurationManager.GetSection("yosemite")).InSingletonScope();
            Bind<ILogger>().ToMethod(c => new RawFileLogger(HostingEnvironment.MapPath("~/App_Data/Logs"), "log")).InSingletonScope();
            Bind<ILoggerHandler>().To<TraceLoggerHandler>().InSingletonScope();

            // Request, user context and notifications. A Lazy<T> resolves T on its first use, so that managers that need
            // each other can be built.
            Bind(typeof(Lazy<>)).ToMethod(c => typeof(YosemiteModule).GetMethod("CreateLazy", BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(c.GenericArguments).Invoke(null, new object[] { c.Kernel }));
            Bind<HttpContext>().ToMethod(c => HttpContext.Current);
            Bind<HttpContextWrapper>().ToMethod(c => new HttpContextWrapper(HttpContext.Current));
            Bind<IUserContext>().To<SessionUserContext>().InRequestScope();
            Bind<INotifier>().To<Notifiers.Notifier>().InRequestScope();

            // Caches: "application" keeps values across requests under the cache profiles its consumer names,
            // "request" for the current request only.
            Bind<IObjectCacheWrapper>().ToMethod(c => new ObjectCacheWrapper(() => new MemoryCache("application"))).InSingletonScope();
            Bind<ICacheManager>().To<ObjectCacheManager>().Named("application");
            Bind<ICacheManager>().To<RequestCacheManager>().InRequestScope().Named("request");

            // Store server clients
            Bind<IStoreServiceClient>().ToMethod(c => c.Kernel.Get<WebStoreContext>().StoreClient).InRequestScope();
            Bind<ICatalogServiceClient>().ToMethod(c => new EnhancedCatalogServiceClient(new Lazy<IStoreServiceClient>(() => c.Kernel.Get<IStoreServiceClient>()), c.Kernel.Get<IUserContextManager>())).InRequestScope();
            Bind<IBasketServiceClient>().To<BasketServiceClient>().InRequestScope();
            Bind<IOrderServiceClient>().To<OrderServiceClient>().InRequestScope();
            Bind<ChannelFactory<AdaptiveImagesServices>>().ToMethod(c => new ChannelFactory<AdaptiveImagesServices>("adaptiveImagesServices")).InSingletonScope();
            Bind<AdaptiveImagesServices>().ToMethod(c => c.Kernel.Get<ChannelFactory<AdaptiveImagesServices>>().CreateChannel()).InRequestScope();

            // Managers
            Bind<IStoreContextManager>().To<StoreContextManager>().InRequestScope().WithConstructorArgument("cacheManager", ApplicationCache("storeContextManager", "long"));
            Bind<IUserContextManager>().To<UserContextManager>().InRequestScope().WithConstructorArgument("cacheManager", ApplicationCache("userContextManager"));
            Bind<ICatalogManager>().To<CatalogManager>().InRequestScope().WithConstructorArgument("cacheManager", ApplicationCache("catalogManager"));
            Bind<IProductListManager>().To<ProductListManager>().InRequestScope().WithConstructorArgument("cacheManager", ApplicationCache("productListManager"));
            Bind<IFilterManager>().To<FilterManager>().InRequestScope().WithConstructorArgument("cacheManager", ApplicationCache("filterManager"));
            Bind<ISearchManager>().To<SearchManager>().InRequestScope().WithConstructorArgument("cacheManager", ApplicationCache("searchManager"));
            Bind<IInventoryManager>().To<InventoryManager>().InRequestScope().WithConstructorArgument("cacheManager", ApplicationCache("inventoryManager", "short"));
            Bind<IOrderManager>().To<OrderManager>().InRequestScope().WithConstructorArgument("cacheManager", c => c.Kernel.Get<ICacheManager>("request"));
            Bind<IBasketManager>().To<BasketManager>().InRequestScope();
            Bind<ISEOManager>().To<SEOManager>().InRequestScope();
            Bind<IImagesManager>().To<AdaptiveImagesManager>().InRequestScope().WithConstructorArgument("cacheManager", ApplicationCache("imagesManager", "long"));
            Bind<INewsletterManager>().ToMethod(c => new LocalFileNewsletterManager(HostingEnvironment.MapPath("~/App_Data/Newsletter.xml"))).InSingletonScope();
            Bind<IPreloadManager>().To<PreloadManager>().InSingletonScope();

            // Providers
            Bind<IScriptBundleProvider>().To<BaseScriptBundleProvider>().InSingletonScope();
        }

        /// <summary>
        /// The value is resolved for the request that built the Lazy, also when it is first read on another thread (the
        /// product list builds its filter models in parallel), so that it is that request's instance.
        /// </summary>
        private static Lazy<T> CreateLazy<T>(IKernel kernel)
        {
            var httpContext = HttpContext.Current;
            return new Lazy<T>(() =>
            {
                var current = HttpContext.Current;
                HttpContext.Current = httpContext;
                try
                {
                    return kernel.Get<T>();
                }
                finally
                {
                    HttpContext.Current = current;
                }
            });
        }

        /// <summary>
        /// The "application" cache manager with the given cache profiles, tried in order before the default one.
        /// </summary>
        private static Func<IContext, object> ApplicationCache(params string[] cacheProfiles)
        {
            return c => c.Kernel.Get<ICacheManager>("application", new ConstructorArgument("cacheProfiles", cacheProfiles));
        }
    }
}
