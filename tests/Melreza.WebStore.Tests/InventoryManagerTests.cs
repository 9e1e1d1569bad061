/*
 * Checks the InventoryManager built from the test store's user context manager, cache and store
 * client. A stock record gives a positive quantity, a zero quantity or unlimited stock, and a
 * product with no record is reported unavailable.
 */
using System;
using System.Linq;
using Melreza.WebStore.Client.Server;
using Melreza.WebStore.Yosemite.Web.Runtime.Managers;
using Xunit;

namespace Melreza.WebStore.Tests
{
    public class InventoryManagerTests
    {
        private static InventoryManager NewManager()
        {
            var store = TestStore.New();
            return new InventoryManager(store.UserContextManager, store.Cache, store.StoreClient);
        }

        [Fact]
        public void StockOfProductsIsCountedLimitedOrUnlimited()
        {
            // Product ids come from SampleData.Id by SKU, so they match the store's sample
            // records.
            var ids = new[] { "TENT-2P", "TENT-4P", "LAMP-HEAD" }.Select(sku => SampleData.Id("product", sku)).ToArray();

            var stocks = NewManager().GetInventories(ids).ToDictionary(s => s.ProductId);

            Assert.True(stocks[ids[0]].Available);
            Assert.Equal(12, stocks[ids[0]].Quantity);
            Assert.False(stocks[ids[1]].Available);
            Assert.Equal(0, stocks[ids[1]].Quantity);
            // Unlimited stock counts as available yet carries no quantity, so Quantity is expected
            // to be null.
            Assert.True(stocks[ids[2]].Available && stocks[ids[2]].Unlimited);
            Assert.Null(stocks[ids[2]].Quantity);
        }

        [Fact]
        public void AProductWithoutAStockRecordIsUnavailable()
        {
            // The fresh Guid matches no product at all, yet availability[id] below must still find
            // it and answer false.
            var ids = new[] { SampleData.Id("product", "JACKET-M"), SampleData.Id("product", "JACKET-L"), Guid.NewGuid() };

            var availability = NewManager().GetProductsAvailability(ids);

            Assert.Equal(new[] { true, false, false }, ids.Select(id => availability[id]));
        }
    }
}
