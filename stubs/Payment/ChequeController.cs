/* Stand-in for a payment provider (none can be had here): the "Cheque" payment mode of web.config's payments. The
   basket is saved as an order and the customer is told to send a cheque; the payment is left unpaid, as it would be
   until the cheque arrives. */
using System.Web.Mvc;
using Melreza.WebStore.Client;
using Melreza.WebStore.Services.Contract.Data.Store;
using Melreza.WebStore.Yosemite.Web.Runtime.Configuration;
using Melreza.WebStore.Yosemite.Web.Runtime.Managers;
using Melreza.WebStore.Yosemite.Web.Runtime.Notifier;

namespace Melreza.WebStore.Yosemite.Web.Controllers.Payment
{
    /// <summary>
    /// Payment by cheque.
    /// </summary>
    public class ChequeController : BasePaymentController
    {
        public ChequeController(IUserContextManager userContextManager, IBasketManager basketManager, INotifier notifier,
            YosemiteConfiguration yosemiteConfiguration, IStoreServiceClient storeServiceClient)
            : base(userContextManager, basketManager, notifier, yosemiteConfiguration, storeServiceClient)
        {
        }

        /// <summary>
        /// Saves the basket as an order and shows its confirmation, the payment left to come.
        /// </summary>
        /// <param name="basketHash">The hash of the basket the customer saw.</param>
        [ChildActionOnly]
        public override ActionResult Payment(string basketHash)
        {
            ActionResult errorResult;
            Order order = SaveBasketAsOrder(basketHash, out errorResult);
            if (order == null)
            {
                return errorResult;
            }

            SendOrderConfirmationEmail(order);
            return PartialView(order);
        }
    }
}
