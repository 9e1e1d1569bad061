/* Stands in for the store server's order service contract in its client library (Melreza.WebStore.Client),
   with the operations OrderManager calls. */
using System;
using System.Collections.Generic;
using Melreza.WebStore.Services.Contract.Data.Store;

namespace Melreza.WebStore.Client
{
    /// <summary>
    /// The orders of the store's customers.
    /// </summary>
    public interface IOrderServiceClient
    {
        OrderList GetOrders(string username, OrderSortExpression sortExpression, OrderSortDirection sortDirection, int limit, int page, bool flag1, bool flag2);
        Order GetOrder(string username, Guid orderId);
        Order GetOrder(string username, int orderNumber);
        void UpdateOrderStatus(Guid orderId, OrderStatus status);
        void AddPayment(Guid orderId, Payment payment);
        void UpdatePaymentStatus(Guid paymentId, PaymentStatus status);
        void UpdateOrderAdditionalData(Guid orderId, List<AdditionalDataItem> additionalData);
    }
}
