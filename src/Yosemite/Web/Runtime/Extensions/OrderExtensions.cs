/*
 * Turns an order's status into the display text stored in the OrderStatus resource class, aliased
 * here because the enum shares its name.
 */
using System;
using Melreza.WebStore.Services.Contract.Data.Store;
using OrderStatusResource = Melreza.WebStore.Yosemite.Web.Resources.OrderStatus;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Extensions
{
    public static class OrderExtensions
    {
        /// <summary>
        /// Each enum member maps to the resource entry of the same name, e.g. OrderStatus.OnHold
        /// yields OrderStatusResource.OnHold; calling it on a null order throws
        /// NullReferenceException, since order.Status is read directly.
        /// </summary>
        public static string GetStatus(this Order order)
        {
            string returnStatus;
            switch (order.Status)
            {
                case OrderStatus.Approved:
                    returnStatus = OrderStatusResource.Approved;
                    break;
                case OrderStatus.Canceled:
                    returnStatus = OrderStatusResource.Canceled;
                    break;
                case OrderStatus.FurtherInquiryRequired:
                    returnStatus = OrderStatusResource.FurtherInquiryRequired;
                    break;
                case OrderStatus.InProcess:
                    returnStatus = OrderStatusResource.InProcess;
                    break;
                case OrderStatus.New:
                    returnStatus = OrderStatusResource.New;
                    break;
                case OrderStatus.OnHold:
                    returnStatus = OrderStatusResource.OnHold;
                    break;
                case OrderStatus.PartiallyShipped:
                    returnStatus = OrderStatusResource.PartiallyShipped;
                    break;
                case OrderStatus.PaymentDue:
                    returnStatus = OrderStatusResource.PaymentDue;
                    break;
                case OrderStatus.ReceivedInvalidData:
                    returnStatus = OrderStatusResource.ReceivedInvalidData;
                    break;
                case OrderStatus.Rejected:
                    returnStatus = OrderStatusResource.Rejected;
                    break;
                case OrderStatus.Shipped:
                    returnStatus = OrderStatusResource.Shipped;
                    break;
                case OrderStatus.Transmitted:
                    returnStatus = OrderStatusResource.Transmitted;
                    break;
                // Any value without a case, such as a member later added to OrderStatus or an
                // integer cast to the enum, throws NotSupportedException rather than returning
                // blank text; adding a status therefore needs both a case here and a matching
                // resource entry.
                default:
                    throw new NotSupportedException();
            }
            return returnStatus;
        }
    }
}
