/*
 * Checks orders made from a basket through the shopper helpers. A saved order is read back in the
 * history. Order lists are paged newest first and kept to their own customer. An order's status
 * can be updated. The analytics tracking model writes amounts with a dot whatever the thread
 * culture. Order builds every order the same way: two tents shipped by POST-US to
 * BasketTests.Address(). That keeps the expected totals fixed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Web.Mvc;
using Melreza.WebStore.Services.Contract.Data.Store;
using Melreza.WebStore.Yosemite.Web.Controllers;
using Melreza.WebStore.Yosemite.Web.Models.Analytics;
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
            // Saving as an order empties the customer's basket, so a new request finds none.
            Assert.Null(shopper.Basket.Basket);
            Assert.Equal(order.OrderNumber, shopper.Orders.GetOrders(10, 0).Orders.Single().OrderNumber);
            var read = shopper.Orders.GetOrder(order.OrderNumber);
            Assert.Equal(OrderStatus.New, read.Status);
            Assert.Equal("Dome tent, 2 persons", read.OrderSubsets.Single().LineItems.Single().ProductName);
            // Two tents at 199.00 each plus 5.90 shipping give 403.90.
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
            // With one order per page, the second argument 0 gives the newest order and 1 gives
            // the older one.
            Assert.Equal(second.OrderNumber, orders.GetOrders(1, 0).Orders.Single().OrderNumber);
            Assert.Equal(first.OrderNumber, orders.GetOrders(1, 1).Orders.Single().OrderNumber);
            // Another customer gets null for the same order number rather than the order.
            Assert.Null(BasketTests.Request("other@example.com").Orders.GetOrder(first.OrderNumber));
        }

        [Fact]
        public void TheStatusOfAnOrderIsUpdated()
        {
            var order = Order("status@example.com");
            BasketTests.Request("status@example.com").Orders.UpdateOrderStatus(order.OrderId, OrderStatus.Approved);
            Assert.Equal(OrderStatus.Approved, BasketTests.Request("status@example.com").Orders.GetOrder(order.OrderNumber).Status);
        }

        [Fact]
        public void AnOrderIsTrackedWithItsAmountsWrittenWithADotWhateverTheCulture()
        {
            var order = Order("tracking@example.com");
            var shopper = BasketTests.Request("tracking@example.com");
            var controller = new AnalyticsController(shopper.UserContext, shopper.Notifier, TestConfig.Yosemite(), shopper.Orders, shopper.Catalog);

            var culture = Thread.CurrentThread.CurrentCulture;
            // fr-FR writes decimals with a comma, so a dot in the model shows that the amounts are
            // formatted regardless of the thread culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
            try
            {
                var model = (OrderTrackingViewModel)((PartialViewResult)controller.OrderTracking(order.OrderNumber)).Model;
                Assert.Equal(new[] { "403.90", "5.90", "199.00" }, new[] { model.OrderTotal, model.ShippingTotal, model.Items.Single().UnitPrice });
            }
            finally
            {
                // Restored in finally, so a failed assertion does not leave the thread in French
                // for later tests.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        private static Order Order(string username)
        {
            var shopper = BasketTests.Request(username);
            shopper.Basket.AddProduct(BasketTests.Tent, 2);
            shopper.Basket.SetRawAddresses(BasketTests.Address(), null);
            shopper.Basket.SetShippingRates(new Dictionary<Guid, string> { { shopper.Subset, "POST-US" } });
            // The hash is taken just before saving, so it matches the basket's current state.
            var result = shopper.Basket.SaveAsOrder(shopper.Basket.GetBasketHash());
            // Only a successful result carries the order, so success is asserted before the cast.
            Assert.True(result.Success);
            return ((SaveAsOrderSuccessResult)result).Order;
        }
    }
}
