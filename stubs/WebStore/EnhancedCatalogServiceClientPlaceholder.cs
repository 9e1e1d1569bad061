/* Placeholder until src/Client's EnhancedCatalogServiceClient (catalog task) lands; delete this file then. */
using System;

namespace Melreza.WebStore.Client
{
    public class EnhancedCatalogServiceClient : ICatalogServiceClientBase
    {
        public EnhancedCatalogServiceClient(Lazy<IStoreServiceClient> storeServiceClient, ICatalogContext catalogContext) { }
    }
}
