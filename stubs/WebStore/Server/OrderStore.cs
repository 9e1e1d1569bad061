/* Stands in for the store server's order storage: the orders saved from baskets live in memory while the site runs. */
using System;
using System.Collections.Generic;
using System.Linq;
using Melreza.WebStore.Services.Contract.Data.Store;

namespace Melreza.WebStore.Client.Server
{
    internal static class OrderStore
    {
        public static readonly object SyncRoot = new object();

        public static readonly List<StoredOrder> Orders = new List<StoredOrder>();

        private static int _lastOrderNumber = 1000;

        /// <summary>
        /// Keeps the order of the user, giving it its id and the next order number.
        /// </summary>
        public static void Add(string username, Order order)
        {
            order.OrderId = Guid.NewGuid();
            order.OrderNumber = ++_lastOrderNumber;
            Orders.Add(new StoredOrder { Username = username, Order = order });
        }

        public static StoredOrder Find(Guid orderId)
        {
            return Orders.FirstOrDefault(o => o.Order.OrderId == orderId);
        }
    }

    internal class StoredOrder
    {
        public string Username;
        public Order Order;
        public List<Payment> Payments = new List<Payment>();
        public List<AdditionalDataItem> AdditionalData = new List<AdditionalDataItem>();
    }
}
