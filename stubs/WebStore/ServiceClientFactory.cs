/* Stand-in for the store server's client library: the service client factory and the types it is handed
   (IServiceClientFactory, DefaultServiceClientFactory, IBindingFactory, IServiceUriResolver, ICatalogServiceClientBase,
   ICatalogContext). Clients work in memory, so no binding or service address is made. */
using System;

namespace Melreza.WebStore.Client
{
    public interface IServiceClientFactory
    {
        IStoreServiceClient CreateStoreServiceClient();
        ICatalogServiceClientBase CreateCatalogServiceClient(Lazy<IStoreServiceClient> storeServiceClient, ICatalogContext catalogContext);
    }

    /// <summary>
    /// Makes the store service client; the catalog client is the one a derived factory gives.
    /// </summary>
    public abstract class DefaultServiceClientFactory : IServiceClientFactory
    {
        protected DefaultServiceClientFactory(IBindingFactory bindingFactory, IServiceUriResolver serviceUriResolver)
        {
        }

        public virtual IStoreServiceClient CreateStoreServiceClient()
        {
            return new StoreServiceClient();
        }

        ICatalogServiceClientBase IServiceClientFactory.CreateCatalogServiceClient(Lazy<IStoreServiceClient> storeServiceClient, ICatalogContext catalogContext)
        {
            return CreateCatalogServiceClient(storeServiceClient, catalogContext);
        }

        protected abstract ICatalogServiceClientBase CreateCatalogServiceClient(Lazy<IStoreServiceClient> storeServiceClient, ICatalogContext catalogContext);
    }

    public interface IBindingFactory
    {
    }

    public class DefaultBindingFactory : IBindingFactory
    {
    }

    public interface IServiceUriResolver
    {
    }

    public class DefaultServiceUriResolver : IServiceUriResolver
    {
    }

    public interface ICatalogServiceClientBase
    {
    }

    /// <summary>
    /// The shopper's culture, currency and location a catalog client answers for.
    /// </summary>
    public interface ICatalogContext
    {
        int? CountryId { get; }
        Guid? RegionId { get; }
        string ZipCode { get; }
        int? CurrencyId { get; }
        int? CultureId { get; }
    }

    /// <summary>
    /// A catalog context given by its values, for a catalog client that does not follow a user.
    /// </summary>
    internal class CatalogContext : ICatalogContext
    {
        public int? CountryId { get; set; }
        public Guid? RegionId { get; set; }
        public string ZipCode { get; set; }
        public int? CurrencyId { get; set; }
        public int? CultureId { get; set; }
    }
}
