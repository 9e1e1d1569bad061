using System;
using System.Collections.Generic;
using Melreza.WebStore.Services.Contract.Data;
using Melreza.WebStore.Services.Contract.Data.Store;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers
{
    /// <summary>
    /// Provides methods for managing orders.
    /// </summary>
    public interface IOrderManager
    {
        /// <summary>
        /// Gets the authenticated user's last order.
        /// </summary>
        /// <returns>The last <see cref="Order"/> of the user, or <c>null</c> if the user has no orders.</returns>
        Order GetLastOrder();

        /// <summary>
        /// Gets the authenticated user's order by its order number.
        /// </summary>
        /// <param name="orderNumber">The order number.</param>
        Order GetOrder(int orderNumber);

        /// <summary>
        /// Gets the requested user's order.
        /// </summary>
        /// <param name="userName">The login of the user that placed the order.</param>
        /// <param name="orderId">The unique identifier of the order.</param>
        Order GetOrder(string userName, Guid orderId);

        /// <summary>
        /// Gets the requested user's order.
        /// </summary>
        /// <param name="userName">The login of the user that placed the order.</param>
        /// <param name="orderNumber">The order number.</param>
        Order GetOrder(string userName, int orderNumber);

        /// <summary>
        /// Gets the paginated list of authenticated user's orders.
        /// </summary>
        /// <param name="limit">The number of orders per page.</param>
        /// <param name="page">The number of the page to retrieve.</param>
        OrderList GetOrders(int limit, int page);

        /// <summary>
        /// Adds a payment to an order.
        /// </summary>
        /// <param name="orderId">The unique identifier of the order.</param>
        /// <param name="payment">The payment.</param>
        void AddPayment(Guid orderId, Payment payment);

        /// <summary>
        /// Updates the status of an order.
        /// </summary>
        /// <param name="orderId">The unique identifier of the order.</param>
        /// <param name="status">The new status.</param>
        void UpdateOrderStatus(Guid orderId, OrderStatus status);

        /// <summary>
        /// Updates the status of a payment.
        /// </summary>
        /// <param name="paymentId">The unique identifier of the payment.</param>
        /// <param name="status">The new status.</param>
        void UpdatePaymentStatus(Guid paymentId, PaymentStatus status);

        /// <summary>
        /// Updates the additional data attached to an order.
        /// </summary>
        /// <param name="orderId">The unique identifier of the order.</param>
        /// <param name="additionalData">The additional data.</param>
        void UpdateOrderAdditionalData(Guid orderId, List<AdditionalDataItem> additionalData);
    }
}
