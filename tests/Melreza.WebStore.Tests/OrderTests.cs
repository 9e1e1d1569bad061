using System;
using System.Collections.Generic;
using System.Linq;
using Melreza.WebStore.Services.Contract.Data.Store;
using Xunit;

namespace Melreza.WebStore.Tests
{
    public class OrderTests
    {
        [Fact]
        public void ASavedBasketIsReadBackInTheOrderHistory()
        {
            var order = Order("history@example.com");

            var shopper = BasketTests.Request("history@example.com");
            Assert.Null(shopper.Basket.Basket);
            Assert.Equal(order.OrderNumber, shopper.Orders.GetOrders(10, 0).Orders.Single().OrderNumber);
            var read = shopper.Orders.GetOrder(order.OrderNumber);
            Assert.Equal(OrderStatus.New, read.Status);
            Assert.Equal("Dome tent, 2 persons", read.OrderSubsets.Single().LineItems.Single().ProductName);
            Assert.Equal(199.00m * 2 + 5.90m, read.OrderTotalIncludingDiscount);
            Assert.Equal("Seattle", read.ShippingAddress.CityName);
        }

        [Fact]
        public void OrdersArePagedNewestFirstAndKeptToTheirCustomer()
        {
            var first = Order("pages@example.com");
            var second = Order("pages@example.com");

            var orders = BasketTests.Request("pages@example.com").Orders;
            Assert.Equal(second.OrderNumber, orders.GetLastOrder().OrderNumber);
            Assert.Equal(first.OrderNumber, BasketTests.Request("pages@example.com").Orders.GetOrders(1, 1).Orders.Single().OrderNumber);
            Assert.Null(BasketTests.Request("other@example.com").Orders.GetOrder(first.OrderNumber));
        }

        [Fact]
        public void TheStatusOfAnOrderIsUpdated()
        {
            var order = Order("status@example.com");
            BasketTests.Request("status@example.com").Orders.UpdateOrderStatus(order.OrderId, OrderStatus.Approved);
            Assert.Equal(OrderStatus.Approved, BasketTests.Request("status@example.com").Orders.GetOrder(order.OrderNumber).Status);
        }

        private static Order Order(string username)
        {
            var shopper = BasketTests.Request(username);
            shopper.Basket.AddProduct(BasketTests.Tent, 2);
            shopper.Basket.SetRawAddresses(BasketTests.Address(), null);
            shopper.Basket.SetShippingRates(new Dictionary<Guid, string> { { shopper.Subset, "POST-US" } });
            var result = shopper.Basket.SaveAsOrder(shopper.Basket.GetBasketHash());
            Assert.True(result.Success);
            return ((SaveAsOrderSuccessResult)result).Order;
        }
    }
}
