/* Stands in for the store server's order service client (Melreza.WebStore.Client.OrderServiceClient) and the server work
   behind it: the orders that BasketServiceClient.SaveAsOrder keeps in Server/OrderStore while the site runs. */
using System;
using System.Collections.Generic;
using System.Linq;
using Melreza.WebStore.Client.Server;
using Melreza.WebStore.Services.Contract.Data.Store;

namespace Melreza.WebStore.Client
{
    public class OrderServiceClient : IOrderServiceClient
    {
        /// <summary>
        /// The user's orders sorted, one page of them (pages count from 0). The meaning of the two flags is not known
        /// from the callers; they change nothing here.
        /// </summary>
        public OrderList GetOrders(string username, OrderSortExpression sortExpression, OrderSortDirection sortDirection, int limit, int page, bool flag1, bool flag2)
        {
            lock (OrderStore.SyncRoot)
            {
                var orders = OrderStore.Orders.Where(o => string.Equals(o.Username, username, StringComparison.OrdinalIgnoreCase)).Select(o => o.Order);
                orders = sortDirection == OrderSortDirection.Desc
                    ? orders.OrderByDescending(o => o.CreationDate).ThenByDescending(o => o.OrderNumber)
                    : orders.OrderBy(o => o.CreationDate).ThenBy(o => o.OrderNumber);
                return new OrderList { Orders = orders.Skip((int)Math.Min(int.MaxValue, (long)limit * page)).Take(limit).ToList() };
            }
        }

        public Order GetOrder(string username, Guid orderId)
        {
            return Find(username, o => o.OrderId == orderId);
        }

        public Order GetOrder(string username, int orderNumber)
        {
            return Find(username, o => o.OrderNumber == orderNumber);
        }

        private static Order Find(string username, Func<Order, bool> predicate)
        {
            lock (OrderStore.SyncRoot)
            {
                return OrderStore.Orders.Where(o => string.Equals(o.Username, username, StringComparison.OrdinalIgnoreCase)).Select(o => o.Order).FirstOrDefault(predicate);
            }
        }

        public void UpdateOrderStatus(Guid orderId, OrderStatus status)
        {
            lock (OrderStore.SyncRoot)
            {
                Get(orderId).Order.Status = status;
            }
        }

        public void AddPayment(Guid orderId, Payment payment)
        {
            lock (OrderStore.SyncRoot)
            {
                if (payment.PaymentId == Guid.Empty)
                {
                    payment.PaymentId = Guid.NewGuid();
                }
                Get(orderId).Payments.Add(payment);
            }
        }

        public void UpdatePaymentStatus(Guid paymentId, PaymentStatus status)
        {
            lock (OrderStore.SyncRoot)
            {
                var payment = OrderStore.Orders.SelectMany(o => o.Payments).FirstOrDefault(p => p.PaymentId == paymentId);
                if (payment == null)
                {
                    throw new ArgumentException("No payment " + paymentId, "paymentId");
                }
                payment.Status = status;
            }
        }

        /// <summary>
        /// Each item replaces the order's item of the same code.
        /// </summary>
        public void UpdateOrderAdditionalData(Guid orderId, List<AdditionalDataItem> additionalData)
        {
            lock (OrderStore.SyncRoot)
            {
                var order = Get(orderId);
                order.AdditionalData.RemoveAll(ad => additionalData.Any(i => i.Code == ad.Code));
                order.AdditionalData.AddRange(additionalData);
            }
        }

        private static StoredOrder Get(Guid orderId)
        {
            var order = OrderStore.Find(orderId);
            if (order == null)
            {
                throw new ArgumentException("No order " + orderId, "orderId");
            }
            return order;
        }
    }
}
