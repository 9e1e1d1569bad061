/* Stand-in for the store server's client library: the store context (WebStoreContext<T>, IWebStoreContext,
   WebStoreContextSettings) through which the site reaches the store and catalog services. */
using System;
using System.Configuration;
using Melreza.WebStore.Configuration;

namespace Melreza.WebStore.Client
{
    public interface IWebStoreContext
    {
    }

    /// <summary>
    /// Gives the store service client of the configured store, and catalog clients for a given culture,
    /// currency and country, both made by the service client factory.
    /// </summary>
    public abstract class WebStoreContext<TCatalogServiceClient> : IWebStoreContext
        where TCatalogServiceClient : ICatalogServiceClientBase
    {
        private static readonly Lazy<WebStoreHubs> _hubs = new Lazy<WebStoreHubs>(() =>
        {
            var hubs = new WebStoreHubs(DependencyResolver.Instance.Resolve<ILogger>());
            hubs.Reset(DependencyResolver.Instance.Resolve<WebStoreContextSettings>());
            return hubs;
        });

        private readonly IServiceClientFactory _serviceClientFactory;
        private readonly Lazy<IStoreServiceClient> _storeClient;

        protected WebStoreContext()
            : this(DependencyResolver.Instance.Resolve<WebStoreContextSettings>())
        {
        }

        protected WebStoreContext(WebStoreContextSettings settings)
            : this(settings, DependencyResolver.Instance.Resolve<IServiceClientFactory>())
        {
        }

        protected WebStoreContext(WebStoreContextSettings settings, IServiceClientFactory serviceClientFactory)
        {
            _serviceClientFactory = serviceClientFactory;
            _storeClient = new Lazy<IStoreServiceClient>(() => _serviceClientFactory.CreateStoreServiceClient());
        }

        /// <summary>
        /// The store's hubs, made once per process with the resolver's logger and settings.
        /// </summary>
        public static WebStoreHubs Hubs
        {
            get { return _hubs.Value; }
        }

        public IStoreServiceClient StoreClient
        {
            get { return _storeClient.Value; }
        }

        public TCatalogServiceClient GetCatalogClient(int cultureLcid, int currencyId, int countryId)
        {
            var catalogContext = new CatalogContext { CultureId = cultureLcid, CurrencyId = currencyId, CountryId = countryId };
            return (TCatalogServiceClient)_serviceClientFactory.CreateCatalogServiceClient(_storeClient, catalogContext);
        }
    }

    /// <summary>
    /// The store the site works for, as the site's melreza/webStoreClient section names it.
    /// </summary>
    public class WebStoreContextSettings
    {
        public const string SectionName = "melreza/webStoreClient";

        public Guid StoreId { get; set; }

        public string ServicesPath { get; set; }

        /// <summary>
        /// Reads the settings from the site's configuration; with no section (a site not set up yet) the store id is empty.
        /// </summary>
        public static WebStoreContextSettings FromConfiguration()
        {
            var section = ConfigurationManager.GetSection(SectionName) as WebStoreClientConfiguration;
            return section == null
                ? new WebStoreContextSettings()
                : new WebStoreContextSettings { StoreId = section.StoreId, ServicesPath = section.ServicesPath };
        }
    }
}
