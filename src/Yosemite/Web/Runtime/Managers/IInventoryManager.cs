using System;
using System.Collections.Generic;
using Melreza.WebStore.Services.Contract.Data.Store;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers
{
    /// <summary>
    /// Inventory manager interface
    /// </summary>
    public interface IInventoryManager
    {
        /// <summary>
        /// Gets the inventories corresponding to some products.
        /// </summary>
        /// <param name="productIds">Unique identifiers of the products to get the stock for</param>
        /// <returns>A collection of <see cref="Stock" /> objects</returns>
        IEnumerable<Stock> GetInventories(IEnumerable<Guid> productIds);

        /// <summary>
        /// Checks if the given products have availability on at least one inventory.
        /// </summary>
        /// <param name="productIds">Unique identifiers of the inventories to check availability for</param>
        /// <returns>A collection of products availability information</returns>
        Dictionary<Guid, bool> GetProductsAvailability(IEnumerable<Guid> productIds);
    }
}
