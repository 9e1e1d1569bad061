/* SKELETON - to be replaced by the working replacement. */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Melreza.WebStore.Services.Contract.Data.Store;
using Location = Melreza.WebStore.Services.Contract.Parameters.Store.Location;

namespace Melreza.WebStore.Client
{
    // ---- context / hubs / factories ----
    public abstract class WebStoreContext<TCatalogServiceClient> : IWebStoreContext   // base of src/Client/WebStoreContextBase
    {
        protected WebStoreContext() { }
        protected WebStoreContext(WebStoreContextSettings settings) { }
        protected WebStoreContext(WebStoreContextSettings settings, IServiceClientFactory serviceClientFactory) { }
        public static WebStoreHubs Hubs { get; }                         // hidden by WebStoreContextBase.Hubs (new static)
        public IStoreServiceClient StoreClient { get; }                  // PreloadManager:55
        public TCatalogServiceClient GetCatalogClient(int cultureLcid, int currencyId, int countryId) => default; // PreloadManager:389
    }
    public interface IWebStoreContext { }
    public class WebStoreContextSettings { }                              // only passed around (no member used)
    public class WebStoreHubs
    {
        public WebStoreHubs(ILogger logger) { }
        public virtual void Reset(WebStoreContextSettings settings) { }
        public StoreHub Store { get; }
    }
    public class StoreHub
    {
        public event EventHandler<CacheClearedEventArgs> CacheCleared;   // CacheConfig subscribes
        public class CacheClearedEventArgs : EventArgs { }
    }
    public interface IServiceClientFactory { }
    public interface IBindingFactory { }
    public interface IServiceUriResolver { }
    public class DefaultServiceClientFactory : IServiceClientFactory
    {
        public DefaultServiceClientFactory(IBindingFactory bindingFactory, IServiceUriResolver serviceUriResolver) { }
        protected virtual ICatalogServiceClientBase CreateCatalogServiceClient(Lazy<IStoreServiceClient> storeServiceClient, ICatalogContext catalogContext) => null;
    }
    public interface ICatalogServiceClientBase { }
    public interface ICatalogContext { int? CountryId { get; } Guid? RegionId { get; } string ZipCode { get; } int? CurrencyId { get; } int? CultureId { get; } }

    // ---- DI abstraction (implemented by Yosemite NinjectDependencyResolver) ----
    public static class DependencyResolver { public static IDependencyResolver Instance { get; set; } }
    public interface IDependencyResolver
    {
        void LoadModules(params IDependencyModule[] dependencyModules);
        TService Resolve<TService>() where TService : class;
        void RegisterFactory<TService>(Func<IDependencyResolutionContext, TService> dependencyFactory) where TService : class;
        bool CanResolve<TService>() where TService : class;
        IDependencyResolver CreateChildResolver();
    }
    public interface IDependencyModule { string Key { get; } void Load(IDependencyResolver dependencyResolver); }
    public interface IDependencyResolutionContext { IDependencyResolver DependencyResolver { get; } }

    // ---- logging ----
    public interface ILogger { void Log(LogLevel level, string message); }
    public enum LogLevel { Verbose, Debug, Info, Information, Performance, Warning, Error, Critical, Fatal } // all 9 distinct (Fatal/Critical share a switch)

}
