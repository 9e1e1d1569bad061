/*
 * Passes the binding factory and address resolver to the base factory and overrides catalog client
 * creation to return an EnhancedCatalogServiceClient built from the same lazy store client and
 * catalog context.
 */
namespace Melreza.WebStore.Client
{
    public class ServiceClientFactory : DefaultServiceClientFactory
    {
        public ServiceClientFactory(IBindingFactory bindingFactory, IServiceUriResolver serviceUriResolver) : base(bindingFactory, serviceUriResolver) { }

        protected override ICatalogServiceClientBase CreateCatalogServiceClient(System.Lazy<IStoreServiceClient> storeServiceClient, ICatalogContext catalogContext)
        {
            return new EnhancedCatalogServiceClient(storeServiceClient, catalogContext);
        }
    }
}
