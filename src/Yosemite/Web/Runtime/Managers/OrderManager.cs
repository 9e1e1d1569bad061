/*
 * Reads orders through a cache and passes order and payment changes straight to the order service.
 * Every read builds a key from a type name plus the arguments that identify the result. The
 * service is called only when nothing is cached under that key. The write methods do not touch the
 * cache, so entries read earlier stay as they were.
 */
namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Melreza.WebStore.Client;
    using Melreza.WebStore.Services.Contract.Data;
    using Melreza.WebStore.Services.Contract.Data.Store;
    using Melreza.WebStore.Yosemite.Web.Runtime.Cache;

    public class OrderManager : IOrderManager
    {
        private readonly ICacheManager _cacheManager;
        private readonly IUserContextManager _userContextManager;
        private readonly IOrderServiceClient _orderServiceClient;

        public OrderManager(ICacheManager cacheManager, IUserContextManager userContextManager, IOrderServiceClient orderServiceClient)
        {
            _cacheManager = cacheManager;
            _userContextManager = userContextManager;
            _orderServiceClient = orderServiceClient;
        }

        /// <summary>
        /// Requests orders sorted by creation date, newest first, with a limit of 1 and page 0. It
        /// returns the first one, or null when the list is empty. The key "LastOrder" has no user
        /// name or other argument in it.
        /// </summary>
        public Order GetLastOrder()
        {
            return _cacheManager.GetOrAdd(() => _orderServiceClient.GetOrders(_userContextManager.Username, OrderSortExpression.CreationDate, OrderSortDirection.Desc, 1, 0, true, false).Orders.FirstOrDefault(), new[] { "LastOrder" });
        }

        public Order GetOrder(string userName, Guid orderId)
        {
            // The key is "Order", the user name and the Guid text. This lookup by id and the
            // lookup by order number share the "Order" prefix but differ in the last part.
            return _cacheManager.GetOrAdd(() => _orderServiceClient.GetOrder(userName, orderId), new[] { "Order", userName, orderId.ToString() });
        }

        public Order GetOrder(int orderNumber)
        {
            // Uses the current user's name, so it shares cache entries with an explicit call for
            // that same user and number.
            return GetOrder(_userContextManager.Username, orderNumber);
        }

        public Order GetOrder(string userName, int orderNumber)
        {
            return _cacheManager.GetOrAdd(() => _orderServiceClient.GetOrder(userName, orderNumber), new[] { "Order", userName, orderNumber.ToString() });
        }
        
        public OrderList GetOrders(int limit, int page)
        {
            // The key holds the limit and page, so each page is fetched once per request.
            return _cacheManager.GetOrAdd(() => _orderServiceClient.GetOrders(_userContextManager.Username, OrderSortExpression.CreationDate, OrderSortDirection.Desc, limit, page, false, false), new[] { "OrderList", limit.ToString(), page.ToString() });
        }

        public void UpdateOrderStatus(Guid orderId, OrderStatus status)
        {
            // The service is called directly. Any order already cached under an "Order" or
            // "LastOrder" key is not refreshed.
            _orderServiceClient.UpdateOrderStatus(orderId, status);
        }

        public void AddPayment(Guid orderId, Payment payment)
        {
            _orderServiceClient.AddPayment(orderId, payment);
        }

        public void UpdatePaymentStatus(Guid paymentId, PaymentStatus status)
        {
            _orderServiceClient.UpdatePaymentStatus(paymentId, status);
        }

        public void UpdateOrderAdditionalData(Guid orderId, List<AdditionalDataItem> additionalData)
        {
            _orderServiceClient.UpdateOrderAdditionalData(orderId, additionalData);
        }
    }
}
