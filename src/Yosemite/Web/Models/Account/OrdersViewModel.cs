/*
 * Splits a customer's orders into in-process and previous lists for display.
 */
using Melreza.WebStore.Services.Contract.Data.Store;
using System.Collections.Generic;

namespace Melreza.WebStore.Yosemite.Web.Models.Account
{
    public class OrdersViewModel
    {
        /// <summary>
        /// Unlike the other view models, these lists have no empty default and may be null.
        /// </summary>
        public IEnumerable<Order> InProcessOrders { get; set; }
        public IEnumerable<Order> PreviousOrders { get; set; }
    }
}
