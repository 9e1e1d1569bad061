/*
 * Reports product stock for the current user's location through a per-location cache.
 * GetInventories fetches stock records from the store service once per key.
 * GetProductsAvailability reduces those records to one flag per requested product id.
 */
namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Cache;
    using Client;
    using Melreza.WebStore.Services.Contract.Data.Store;

    public class InventoryManager : IInventoryManager
    {
        private readonly ICacheManager _cacheManager;
        private readonly IUserContextManager _userContextManager;
        private readonly IStoreServiceClient _storeServiceClient;

        public InventoryManager(IUserContextManager userContextManager, ICacheManager cacheManager, IStoreServiceClient storeServiceClient)
        {
            _cacheManager = cacheManager;
            _userContextManager = userContextManager;
            _storeServiceClient = storeServiceClient;
        }

        /// <summary>
        /// productIds is enumerated more than once, here and inside GetInventories, so a lazy
        /// sequence is evaluated again each time. ToDictionary throws if the same id appears twice.
        /// </summary>
        public Dictionary<Guid, bool> GetProductsAvailability(IEnumerable<Guid> productIds)
        {
            var stocks = GetInventories(productIds);
            return productIds.ToDictionary(pid => pid, pid =>
                {
                    // Each id is matched by a linear scan of the stock list. A product with no
                    // stock record maps to false, the same as one whose record says it is
                    // unavailable.
                    var stock = stocks.FirstOrDefault(s => s.ProductId == pid);
                    return stock != null && stock.Available;
                });
        }

        public IEnumerable<Stock> GetInventories(IEnumerable<Guid> productIds)
        {
            // The cache key is "Inventory" followed by each product id in the given order, so the
            // same ids in a different order make a separate entry for the location.
            return _cacheManager.GetOrAdd(Dependency.Location, () => _storeServiceClient.GetInventory(productIds, _userContextManager.Location.ToServiceParameter()), new[] { new Key("Inventory") }.Concat(productIds.Select(id => new Key(id.ToString()))).ToArray());
        }
    }
}
