/*
 * Checks the payment controllers built on BasePaymentController. Paying by cheque saves the basket
 * as an order and mails a confirmation. An anonymous order's confirmation goes to its billing
 * address. A basket changed since its hash was taken is refused. Only the payment modes named in
 * the configuration answer. CardController is a mode the configuration lacks, and its Confirm
 * method reaches the base class's confirmation mail. ReadyToPay fills an anonymous basket with one
 * tent, an address and a shipping rate. Sent mails are read back from
 * StoreServiceClient.SentMails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Melreza.WebStore.Client;
using Melreza.WebStore.Services.Contract.Data.Store;
using Melreza.WebStore.Yosemite.Web.Controllers.Payment;
using Melreza.WebStore.Yosemite.Web.Runtime.Configuration;
using Melreza.WebStore.Yosemite.Web.Runtime.Managers;
using Melreza.WebStore.Yosemite.Web.Runtime.Notifier;
using Xunit;
using PaymentTexts = Melreza.WebStore.Yosemite.Web.Resources.Controllers.BasePaymentController;

namespace Melreza.WebStore.Tests
{
    public class PaymentTests
    {
        /// <summary>A payment mode that web.config's payments do not name.</summary>
        private class CardController : BasePaymentController
        {
            public CardController(IUserContextManager userContextManager, IBasketManager basketManager, INotifier notifier, YosemiteConfiguration yosemiteConfiguration, IStoreServiceClient storeServiceClient)
                : base(userContextManager, basketManager, notifier, yosemiteConfiguration, storeServiceClient)
            {
            }

            public override ActionResult Payment(string basketHash)
            {
                // Returns null because no test here opens this mode's payment page.
                return null;
            }

            /// <summary>
            /// Lets a test send the base class's confirmation mail for any order.
            /// </summary>
            public void Confirm(Order order)
            {
                SendOrderConfirmationEmail(order);
            }
        }

        private static T Controller<T>(BasketTests.Shopper shopper) where T : BasePaymentController
        {
            // Created by reflection, so one helper serves every mode. The arguments must match the
            // constructor's parameter order shared by these controllers.
            var controller = (T)Activator.CreateInstance(typeof(T), shopper.UserContext, shopper.Basket, shopper.Notifier, TestConfig.Yosemite(), new StoreServiceClient());
            controller.ControllerContext = new ControllerContext(new HttpContextWrapper(HttpContext.Current), new RouteData(), controller);
            controller.Url = new UrlHelper(controller.ControllerContext.RequestContext, new RouteCollection());
            return controller;
        }

        private static BasketTests.Shopper ReadyToPay(string anonymousId)
        {
            var shopper = BasketTests.Request(null, anonymousId);
            shopper.Basket.AddProduct(BasketTests.Tent, 1);
            shopper.Basket.SetRawAddresses(BasketTests.Address(), null);
            shopper.Basket.SetShippingRates(new Dictionary<Guid, string> { { shopper.Subset, "POST-US" } });
            return shopper;
        }

        [Fact]
        public void PayingByChequeSavesTheBasketAsAnOrderAndMailsItsConfirmation()
        {
            var shopper = ReadyToPay("cheque");

            // Paying with the hash of the basket as it is now, so the payment is accepted.
            var result = (PartialViewResult)Controller<ChequeController>(shopper).Payment(shopper.Basket.GetBasketHash());

            var order = (Order)result.Model;
            Assert.Equal(BasketTests.Tent, order.OrderSubsets.Single().LineItems.Single().ProductId);
            // A new request under the same anonymous id finds no basket, because the basket became
            // the order.
            Assert.Null(BasketTests.Request(null, "cheque").Basket.Basket);
            // The mail's model is matched by reflection on its Order property and must be the very
            // order object the payment returned.
            Assert.Contains(StoreServiceClient.SentMails, m => m.TemplateCode == "ORDERCONFIRMATION" && m.To.Address == "ann@example.com" && m.Model.GetType().GetProperty("Order").GetValue(m.Model) == order);
        }

        [Fact]
        public void AnAnonymousOrderWithOnlyABillingAddressAndAProductInTwoLinesIsConfirmedToTheBillingAddress()
        {
            // The same tent line sits in both subsets. The order has no shipping address, only a
            // billing address with an email.
            var tent = new LineItem { ProductId = BasketTests.Tent, SKU = "TENT-2P", CatalogCode = "CAMPING", Quantity = 1 };
            var order = new Order
            {
                OrderNumber = 4242,
                IsAnonymousUser = true,
                BillingAddress = new OrderAddress { FirstName = "Ida", LastName = "Moss", EmailAddress = "ida@example.com", AdditionalData = new List<AdditionalDataItem> { new AdditionalDataItem { Code = "gender", Value = (byte)2 } } },
                OrderSubsets = new[] { new OrderSubset { LineItems = new[] { tent } }, new OrderSubset { LineItems = new[] { tent } } }
            };

            Controller<CardController>(BasketTests.Request(null, "billing-only")).Confirm(order);

            // With only a billing address, the mail must go to the billing email.
            Assert.Contains(StoreServiceClient.SentMails, m => m.TemplateCode == "ORDERCONFIRMATION" && m.To.Address == "ida@example.com" && m.Model.GetType().GetProperty("Order").GetValue(m.Model) == order);
        }

        [Fact]
        public void ABasketChangedSinceItsHashWasTakenIsNotSavedAndTheErrorIsShown()
        {
            var shopper = ReadyToPay("changed");
            var hash = shopper.Basket.GetBasketHash();
            // Changing the quantity after the hash was taken makes that hash stale.
            shopper.Basket.UpdateQuantity(shopper.Subset, BasketTests.Tent, 2);

            var result = (PartialViewResult)Controller<ChequeController>(shopper).Payment(hash);

            // The refusal is shown in the payment errors view, with the invalid-hash message as
            // its only entry.
            Assert.Equal("~/Views/Payment/Errors.cshtml", result.ViewName);
            Assert.Equal(new[] { PaymentTexts.InvalidHashErrorMessage }, result.Model);
            // The basket is kept and not turned into an order.
            Assert.NotNull(shopper.Basket.Basket);
        }

        [Fact]
        public void OnlyThePaymentModesNamedInTheConfigurationAnswer()
        {
            var shopper = BasketTests.Request(null, "modes");
            // Runs the controller's action filter as MVC would before the Display action and
            // returns the result the filter sets. A null result lets the action go ahead.
            Func<BasePaymentController, ActionResult> filter = controller =>
            {
                var context = new ActionExecutingContext(controller.ControllerContext, new ReflectedControllerDescriptor(controller.GetType()).FindAction(controller.ControllerContext, "Display"), new Dictionary<string, object>());
                ((IActionFilter)controller).OnActionExecuting(context);
                return context.Result;
            };

            Assert.Null(filter(Controller<ChequeController>(shopper)));
            // The card mode is not named in the configuration, so the filter answers with a 404
            // result instead.
            Assert.IsType<HttpNotFoundResult>(filter(Controller<CardController>(shopper)));
        }
    }
}
