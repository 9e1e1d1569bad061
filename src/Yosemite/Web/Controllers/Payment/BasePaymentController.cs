/*
 * Base class for payment-mode controllers. Each subclass runs only when the payments configuration
 * lists its controller name. It reads that entry's key/value parameters through Configuration.
 * SaveBasketAsOrder turns the current basket into an order, or into a partial view listing
 * localized errors. SendOrderConfirmationEmail and SendPaymentEmail look up a template by its
 * event key in the emails configuration. They send it to the address that GetCustomerModel takes
 * from the order's customer, either the anonymous buyer's addresses or the membership account.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using System.Web.Security;
using System.Net.Mail;
using Melreza.WebStore.Client;
using Melreza.WebStore.Services.Contract.Data.Store;
using Melreza.WebStore.Services.Contract.Exceptions;
using Melreza.WebStore.Services.Contract.Parameters.Store;
using Melreza.WebStore.Yosemite.Web.Runtime.Configuration;
using Melreza.WebStore.Yosemite.Web.Runtime.Extensions;
using Melreza.WebStore.Yosemite.Web.Runtime.Managers;
using Melreza.WebStore.Yosemite.Web.Runtime.Notifier;
using Melreza.WebStore.Yosemite.Web.Runtime.Profile;
using Melreza.WebStore.Yosemite.Web.Runtime.Web.Mvc;
using Melreza.WebStore.Yosemite.Web.Resources.Views.Shared;
using Melreza.WebStore.Client.Web.Security;

namespace Melreza.WebStore.Yosemite.Web.Controllers.Payment
{
    public abstract class BasePaymentController : BaseController
    {
        #region Enums

        /// <summary>
        /// Chooses the template in SendPaymentEmail: Approved picks the approved key, and any other
        /// value picks the rejected key.
        /// </summary>
        public enum PaymentConfirmationStatus
        {
            Approved = 1,
            Rejected = 2
        }

        #endregion Enums

        #region Constants

        /// <summary>
        /// These keys are matched, ignoring case, against each template's On setting in the emails
        /// configuration. When no template matches, no mail is sent.
        /// </summary>
        private const string PaymentApprovedTemplateKey = "PaymentApproved";
        private const string PaymentRejectedTemplateKey = "PaymentRejected";
        private const string OrderConfirmationTemplateKey = "OrderConfirmation";

        #endregion Constants

        #region Fields

        /// <summary>
        /// Holds the subclass type name without its Controller suffix, worked out once on first use
        /// and compared with each payment mode's Controller setting.
        /// </summary>
        private Lazy<string> _name;
        /// <summary>
        /// Holds the parameters of the matching payment mode, filled on the first read of
        /// Configuration and reused afterwards.
        /// </summary>
        private Dictionary<string, string> _configuration;

        private readonly IBasketManager _basketManager;
        private readonly IStoreServiceClient _storeServiceClient;
        private readonly IUserContextManager _userContextManager;
        private readonly YosemiteConfiguration _yosemiteConfiguration;

        #endregion Fields

        #region Properties

        protected Dictionary<string, string> Configuration
        {
            get { return _configuration ?? (_configuration = GetConfiguration()); }
        }

        #endregion Properties

        #region Constructors

        public BasePaymentController(IUserContextManager userContextManager, 
            IBasketManager basketManager, INotifier notifier, 
            YosemiteConfiguration yosemiteConfiguration, 
            IStoreServiceClient storeServiceClient)
            : base(userContextManager, notifier, yosemiteConfiguration)
        {
            _basketManager = basketManager;
            // Deferred so the name comes from the runtime subclass type, and only when
            // Configuration is first read.
            _name = new Lazy<string>(GetName);
            _storeServiceClient = storeServiceClient;
            _userContextManager = userContextManager;
            _yosemiteConfiguration = yosemiteConfiguration;
        }

        #endregion Constructors

        #region Methods

        private Dictionary<string, string> GetConfiguration()
        {
            // Compares Controller with the name exactly, case included, and flattens the
            // parameters of every matching mode into one dictionary. A controller with no entry
            // gets an empty dictionary, and a key repeated across matching entries makes
            // ToDictionary throw ArgumentException.
            return _yosemiteConfiguration.Payments.Cast<PaymentModeElement>()
                .Where(pme => pme.Controller == _name.Value)
                .SelectMany(pme => pme.Cast<PaymentModeParameterElement>())
                .ToDictionary(pmpe => pmpe.Key, pmpe => pmpe.Value);
        }

        private string GetName()
        {
            string name = GetType().Name;
            // Cuts at the last occurrence of controller, ignoring case, so CreditCardController
            // becomes CreditCard. A name without the word is kept whole.
            int index = name.LastIndexOf("controller", StringComparison.OrdinalIgnoreCase);
            if (index >= 0)
                name = name.Substring(0, index);

            return name;
        }

        /// <summary>
        /// Returns an anonymous object with the customer's names, email and gender name for the
        /// mail template. It also hands the email back through the out parameter, so callers can
        /// address the mail.
        /// </summary>
        private object GetCustomerModel(Order order, out string email)
        {
            object model;

            // An anonymous buyer has no membership account, so the data comes from the order.
            // Names and gender come from the billing address, falling back to the shipping
            // address, while the email prefers the shipping address.
            if (order.IsAnonymousUser)
            {
                OrderAddress address = order.BillingAddress ?? order.ShippingAddress;
                // The gender id is read as a byte from the address's additional data under the
                // gender key and resolved to its name through Genders.
                model = new
                {
                    LastName = address.LastName,
                    FirstName = address.FirstName,
                    Email = email = (order.ShippingAddress ?? address).EmailAddress,
                    Gender = Genders.Find(address.AdditionalData.Get<byte>("gender")).Name
                };
            }
            else
            {
                // A registered customer is looked up by the order's CustomerId. The cast expects
                // the membership provider to return a WebStoreMembershipUser, and names and gender
                // come from its YosemiteProfile.
                var user = (WebStoreMembershipUser)Membership.GetUser(order.CustomerId);
                var profile = user.Profile as YosemiteProfile;

                model = new
                {
                    Email = email = user.Email,
                    LastName = profile.LastName,
                    FirstName = profile.FirstName,
                    Gender = Genders.Find(profile.GenderId).Name
                };
            }

            return model;
        }

        protected void SendOrderConfirmationEmail(Order order)
        {
            //Try to load the template definition
            TemplateElement template = _yosemiteConfiguration.Emails.Cast<TemplateElement>()
                .FirstOrDefault(te => string.Equals(te.On, OrderConfirmationTemplateKey, StringComparison.OrdinalIgnoreCase));

            // When no order confirmation template is configured, the method returns without
            // sending anything.
            if (template != null)
            {
                string email;
                // The email set here is the recipient of the mail sent at the end.
                object model = GetCustomerModel(order, out email);
                //With the following lambda expression, we convert the line items of all the order subsets
                //into a dictionary mapping each product id (once, whatever its line count) to the URL of its product page
                var lineItems = order.OrderSubsets.SelectMany(os => os.LineItems)
                    .Where(li => li.ProductId.HasValue)
                    .GroupBy(li => li.ProductId.Value).Select(g => g.First())
                    .ToDictionary(li => li.ProductId.Value.ToString(), li => Url.Action("Product", "Catalog", new { catalogCode = li.CatalogCode, sku = li.SKU }, Request.Url.Scheme));
                //Prepare the object that will replace the template one
                var orderConfirmationObject = new
                {
                    Order = order,
                    Customer = model,
                    StoreName = Branding.StoreName,
                    ProductUrls = lineItems,
                    CurrencyId = order.CurrencyId,
                    DisplayTax = _userContextManager.DisplayTax
                };
                //Send the email
                _storeServiceClient.SendMail(new MailAddress(email), template.Code, orderConfirmationObject, order.CultureId);
            }
        }

        /// <summary>
        /// Amount, currency and culture come from the arguments rather than from the order, so the
        /// mail reports whatever the caller passes for this payment.
        /// </summary>
        protected void SendPaymentEmail(string username, Order order, PaymentConfirmationStatus status, decimal amount, int currencyId, int cultureId)
        {
            // Any status other than Approved, including an undefined enum value, selects the
            // rejected template.
            string template = status.Equals(PaymentConfirmationStatus.Approved) ? PaymentApprovedTemplateKey : PaymentRejectedTemplateKey;

            //Try to load the template definition
            TemplateElement emailTemplate = _yosemiteConfiguration.Emails.Cast<TemplateElement>()
                .FirstOrDefault(te => string.Equals(te.On, template, StringComparison.OrdinalIgnoreCase));

            if (emailTemplate != null)
            {
                string email;
                object model = GetCustomerModel(order, out email);
                //Prepare the object that will replace the template one
                var orderConfirmationObject = new { Customer = model, StoreName = Branding.StoreName, OrderNumber = order.OrderNumber, Amount = amount, CurrencyId = currencyId };
                // The mail is rendered in the caller's cultureId, whereas the order confirmation
                // uses the order's own culture.
                _storeServiceClient.SendMail(new MailAddress(email), emailTemplate.Code, orderConfirmationObject, cultureId);
            }
        }

        /// <summary>
        /// Guards every action of every subclass: the action runs only when some payment mode's
        /// Controller equals the route's controller name, compared with exact case.
        /// </summary>
        protected override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            if (_yosemiteConfiguration.Payments.Cast<PaymentModeElement>()
                    .Any(pme => string.Equals(filterContext.ActionDescriptor.ControllerDescriptor.ControllerName, pme.Controller)))
            {
                base.OnActionExecuting(filterContext);
            }
            else
            {
                // Setting Result stops the action from running, so a payment mode removed from
                // configuration answers 404.
                filterContext.Result = new HttpNotFoundResult();
            }
        }

        /// <summary>
        /// On success, returns the order and leaves errorResult null. On failure, returns null and
        /// sets errorResult to the Errors partial view with one or more localized messages, so
        /// callers must check one of them before going on.
        /// </summary>
        protected Order SaveBasketAsOrder(string basketHash, out ActionResult errorResult, string channel = null)
        {
            Order order = null;
            SaveAsOrderResult result = _basketManager.SaveAsOrder(basketHash, channel);
            errorResult = null;
            if (result.Success)
            {
                order = ((SaveAsOrderSuccessResult)result).Order;
            }
            else
            {
                var errorMessages = new List<string>();

                // Each error maps to one fixed message, except unavailable products, which add a
                // message per product found in the basket.
                switch (((SaveAsOrderErrorResult)result).Error)
                {
                    case SaveAsOrderError.AddressMissingError:
                        errorMessages.Add(Resources.Controllers.BasePaymentController.AddressMissingErrorMessage);
                        break;
                    case SaveAsOrderError.BasketNotFoundError:
                        errorMessages.Add(Resources.Controllers.BasePaymentController.BasketNotFoundErrorMessage);
                        break;
                    case SaveAsOrderError.EmptyBasketError:
                        errorMessages.Add(Resources.Controllers.BasePaymentController.EmptyBasketErrorMessage);
                        break;
                    case SaveAsOrderError.InconsistentBasketError:
                        errorMessages.Add(Resources.Controllers.BasePaymentController.InconsistentBasketErrorMessage);
                        break;
                    case SaveAsOrderError.InvalidHashError:
                        errorMessages.Add(Resources.Controllers.BasePaymentController.InvalidHashErrorMessage);
                        break;
                    case SaveAsOrderError.ProductNotFoundError:
                        errorMessages.Add(Resources.Controllers.BasePaymentController.ProductNotFoundErrorMessage);
                        break;
                    case SaveAsOrderError.ShippingRateValueMissingError:
                        errorMessages.Add(Resources.Controllers.BasePaymentController.ShippingRateValueMissingErrorMessage);
                        break;
                    case SaveAsOrderError.ProductsUnavailableError:
                        // Product names and subset positions come from the current basket, because
                        // the error result carries only ids and quantities.
                        IEnumerable<LineItem> lineItems = _basketManager.Basket.OrderSubsets.SelectMany(os => os.LineItems);
                        IEnumerable<UnavailableProductInfo> unavailableProducts = ((SaveAsOrderProductsUnavailableErrorResult)result).UnavailableProducts;
                        errorMessages.Add(Resources.Controllers.BasePaymentController.UnavailableProductsErrorMessage);

                        foreach (UnavailableProductInfo unavailableProduct in unavailableProducts)
                        {
                            // Takes the first basket line with that product id. An unavailable
                            // product with no matching line adds no message.
                            LineItem lineItem = lineItems.FirstOrDefault(li => li.ProductId == unavailableProduct.ProductId);
                            if (lineItem != null)
                            {
                                // Uses the SKU when the line has no product name, so the message
                                // still identifies the product.
                                string productName = string.IsNullOrEmpty(lineItem.ProductName) ? lineItem.SKU : lineItem.ProductName;
                                IEnumerable<OrderSubset> orderSubsets = _basketManager.Basket.OrderSubsets;
                                // Positions are 1-based in basket order: the second subset gets 2.
                                // If the subset id is not found, FirstOrDefault yields 0.
                                var indexedOrderSubsets = orderSubsets.Select((os, i) => new { OrderSubsetId = os.OrderSubsetId, Index = i + 1 });
                                int orderIndex = indexedOrderSubsets.Where(o => o.OrderSubsetId == unavailableProduct.OrderSubsetId).Select(o => o.Index).FirstOrDefault();

                                string message;
                                // Zero available means the product cannot be supplied at all.
                                // Otherwise the message also states how many units remain.
                                if (unavailableProduct.AvailableQuantity == 0)
                                {
                                    message = string.Format(Resources.Controllers.BasePaymentController.ProductUnavailableErrorMessage, productName, orderIndex);
                                }
                                else
                                {
                                    message = string.Format(Resources.Controllers.BasePaymentController.ProductPartiallyUnavailableErrorMessage, productName, orderIndex, unavailableProduct.AvailableQuantity);
                                }

                                errorMessages.Add(message);
                            }
                        }
                        break;
                    // Covers error values without their own case, using a generic message.
                    default:
                        errorMessages.Add(Resources.Controllers.BasePaymentController.UnknowErrorErrorMessage);
                        break;
                }
                errorResult = PartialView("~/Views/Payment/Errors.cshtml", errorMessages);
            }

            return order;
        }

        #endregion Methods

        #region Child action methods

        /// <summary>
        /// Each payment mode renders its own payment step for the basket identified by basketHash,
        /// only as a child action.
        /// </summary>
        [ChildActionOnly]
        public abstract ActionResult Payment(string basketHash);

        /// <summary>
        /// By default renders the partial view named after this action; subclasses may override it.
        /// </summary>
        [ChildActionOnly]
        public virtual ActionResult Display()
        {
            return PartialView();
        }

        #endregion Child action methods
    }
}
