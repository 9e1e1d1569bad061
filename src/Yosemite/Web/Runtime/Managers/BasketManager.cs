/*
 * Manages one visitor's shopping basket by forwarding each basket operation to a basket service,
 * keyed by the current username and the configured basket name. The basket is read lazily and
 * cached per request. Each add, quantity change or update first saves the old basket and replaces
 * the cache, so the next read fetches fresh data. Most mutating calls pass the service's
 * per-product results to a reporting routine. That routine resolves product names from the old
 * basket, the loaded current basket, and then the catalog, and raises warning or confirmation
 * notifications.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Melreza.WebStore.Services.Contract.Data.Store;
using Melreza.WebStore.Yosemite.Web.Resources.Runtime.Managers;
using Melreza.WebStore.Yosemite.Web.Runtime.Configuration;
using Melreza.WebStore.Yosemite.Web.Runtime.Notifier;
using Melreza.WebStore.Client;
using BasketManagerResource = Melreza.WebStore.Yosemite.Web.Resources.Runtime.Managers.BasketManager;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers
{
    /// <summary>
    /// Keeps state across calls: the lazily loaded current basket and a snapshot of the basket
    /// taken before the latest reset, which is used only to look up product names for
    /// notifications.
    /// </summary>
    public class BasketManager : IBasketManager
    {
        private readonly INotifier _notifier;
		private readonly HttpContext _httpContext;

        private readonly ICatalogManager _catalogManager;
        private readonly IUserContextManager _userContextManager;
        private readonly IBasketServiceClient _basketServiceClient;
        private readonly YosemiteConfiguration _yosemiteConfiguration;
        /// <summary>
        /// Replaced by ResetBasket rather than cleared, so the service is called at most once per
        /// reset and only when Basket is actually read.
        /// </summary>
        private Lazy<Basket> _basket;
        /// <summary>
        /// Holds the basket as it was before the last registering reset, and stays null until one
        /// happens; it lets products that a change removed still be named.
        /// </summary>
        private Basket _previousBasket;

        public BasketManager(
            YosemiteConfiguration yosemiteConfiguration,
            INotifier notifier,
            IUserContextManager userContextManager,
            IBasketServiceClient basketServiceClient,
            ICatalogManager catalogManager,
			HttpContext httpContext)
        {
            this._notifier = notifier;
			this._httpContext = httpContext;

            this._catalogManager = catalogManager;
            this._userContextManager = userContextManager;
            this._basketServiceClient = basketServiceClient;
            this._yosemiteConfiguration = yosemiteConfiguration;

            // Passing false keeps ResetBasket from reading Basket, because no Lazy exists yet at
            // this point; the first basket is built for the current username.
            ResetBasket(false);
        }

        public Basket Basket
        {
            get
            {
                // The first read after a reset makes the GetBasket service call, and later reads
                // reuse that result until the next reset.
                return this._basket.Value;
            }
        }

        /// <summary>
        /// Refresh the basket content from the server
        /// </summary>
        private void ResetBasket()
        {
            ResetBasket(true, this._userContextManager.Username);
        }

        private void ResetBasket(bool registerBasket)
        {
            ResetBasket(registerBasket, this._userContextManager.Username);
        }

        private void ResetBasket(string username)
        {
            ResetBasket(true, username);
        }

        /// <summary>
        /// When registerBasket is true, reading Basket forces the current Lazy to load if it has
        /// not already, so the snapshot holds the basket as it was before the coming change. The
        /// new Lazy captures userName, so a transfer can point the cache at another user's basket.
        /// </summary>
        private void ResetBasket(bool registerBasket, string userName)
        {
            if (registerBasket)
            {
                this._previousBasket = Basket;
            }

            this._basket = new Lazy<Basket>(() =>
                this._basketServiceClient.GetBasket(userName, this._yosemiteConfiguration.BasketName));
        }

        /// <summary>
        /// Gets the name of the product corresponding to the product id in a basket
        /// </summary>
        /// <param name="basket"></param>
        /// <param name="productId"></param>
        private string GetProductName(Basket basket, Guid productId)
        {
            // Returns the product name of the first line item, across all order subsets, with this
            // product id, using the SKU when the name is null or empty. It returns null when no
            // line item matches.
            return basket.OrderSubsets
                .SelectMany(os => os.LineItems)
                .Where(li => li.ProductId == productId)
                .Select(li => String.IsNullOrEmpty(li.ProductName) ? li.SKU : li.ProductName)
                .FirstOrDefault();
        }

        /// <summary>
        /// Fill the product name in a dictionary for each product in a basket that has no product name already known
        /// </summary>
        /// <param name="basket"></param>
        /// <param name="productNames"></param>
        private void FindProductNames(Basket basket, Dictionary<Guid, string> productNames)
        {
            // A null basket is skipped, which covers the snapshot before any registering reset.
            if (basket != null)
            {
                // Only dictionary entries still holding an empty name are joined. If a product
                // appears in several line items, each one writes, so the last line item enumerated
                // wins. Each written value is the product name, or the SKU when the name is empty.
                foreach (var li in from li in basket.OrderSubsets.SelectMany(os => os.LineItems)
                                   where li.ProductId.HasValue
                                   join pn in productNames.Where(pn => String.IsNullOrEmpty(pn.Value)) on li.ProductId.Value equals pn.Key
                                   select li)
                {
                    productNames[li.ProductId.Value] = String.IsNullOrEmpty(li.ProductName) ? li.SKU : li.ProductName;
                }
            }
        }

        /// <summary>
        /// Fill the dictionary with productIds as key and the product name from the catalog as value for each product whom name is not already known
        /// </summary>
        /// <param name="productNames"></param>
        private void GetProductNames(Dictionary<Guid, string> productNames)
        {
            // Only ids still unnamed after the basket lookups go to the catalog, and the catalog
            // is not called at all when every name is already known.
            var productIds = productNames.Where(pn => String.IsNullOrEmpty(pn.Value)).Select(pn => pn.Key).ToArray();

            if (productIds.Any())
            {
                foreach (var p in this._catalogManager.GetProductNames(productIds))
                {
                    productNames[p.Key] = p.Value;
                }
            }
        }

        private void RegisterNotification(string message, string name, BasketEntryResult result)
        {
            // A Dispatched result produces a confirmation and any other state a warning. The
            // message gets the product name, or the product id text when the name is empty, as
            // argument 0, and the result quantity as argument 1.
            _notifier.Notify(
                result.State == BasketEntryState.Dispatched ? NotificationType.Confirmation : NotificationType.Warning,
                String.Format(message, String.IsNullOrEmpty(name) ? result.ProductId.ToString() : name, result.Quantity)
            );
        }

        private void LogUnavailableProducts(IEnumerable<BasketEntryResult> results)
        {
            LogUnavailableProducts(results, null);
        }

        /// <summary>
        /// Register a notification for each product with unavailable (or partial available) stock, displaying the quantity available
        /// </summary>
        /// <param name="results"></param>
        private void LogUnavailableProducts(IEnumerable<BasketEntryResult> results, Guid? targetProductId)
        {
            // Selects every result that is not fully dispatched, plus the target product's result
            // whatever its state. ToDictionary throws if two selected results share a ProductId.
            var unavailableProductIdsResults = results.Where(r => r.State != BasketEntryState.Dispatched || (targetProductId != null && r.ProductId == targetProductId.Value)).ToList();
            var productNames = unavailableProductIdsResults.ToDictionary(rr => rr.ProductId, rr => String.Empty);

            FindProductNames(this._previousBasket, productNames);

            // The current basket is searched only if it is already loaded, so reporting never
            // triggers a basket fetch of its own.
            if (this._basket.IsValueCreated)
            {
                FindProductNames(Basket, productNames);
            }

            GetProductNames(productNames);

            foreach (var res in results)
            {
                string message;

                switch (res.State)
                {
                    case BasketEntryState.NoPrice:
                        message = BasketManagerResource.NoPriceWarningMessage;
                        break;
                    case BasketEntryState.NoStock:
                        message = BasketManagerResource.NoStockWarningMessage;
                        break;
                    case BasketEntryState.PartialyDispatched:
                        message = BasketManagerResource.PartialyDispatchedWarningMessage;
                        break;
                    case BasketEntryState.ProductNotFound:
                        message = BasketManagerResource.ProductNotFoundWarningMessage;
                        break;
                    case BasketEntryState.Undeliverable:
                        message = BasketManagerResource.UndeliverableWarningMessage;
                        break;
                    case BasketEntryState.InvalidQuantity:
                        message = BasketManagerResource.InvalidQuantityWarningMessage;
                        break;
                    case BasketEntryState.Dispatched:
                        // A Dispatched result is reported only for the target product, for example
                        // the product just added. Dispatched results for other products skip the
                        // lookup below because they were never put in the dictionary.
                        if (targetProductId == null || res.ProductId != targetProductId.Value)
                        {
                            continue;
                        }
                        message = BasketManagerResource.DispatchedConfirmationMessage;
                        break;
                    default:
                        // Unrecognised states are skipped, which also keeps the dictionary lookup
                        // below limited to ids that were collected above.
                        continue;
                }

                RegisterNotification(message, productNames[res.ProductId], res);
            }
        }

        /// <summary>
        /// Update the basket for the user
        /// </summary>
        /// <param name="username"></param>
        private void UpdateBasket(string username)
        {
            // The reset uses the given username, so after a transfer the cached basket belongs to
            // the new owner.
            ResetBasket(username);

            var results = this._basketServiceClient.UpdateBasket(username, this._yosemiteConfiguration.BasketName, this._userContextManager.CurrencyId, this._userContextManager.CultureId, this._userContextManager.Location.ToServiceParameter());
            LogUnavailableProducts(results);
        }

        /// <summary>
        /// Adds a certain quantity of a certain product to the basket
        /// </summary>
        /// <param name="productId">The product to add to the basket</param>
        /// <param name="quantity">The quantity of product to add</param>
        public bool AddProduct(Guid productId, int quantity)
        {
            // This reset must run before the service call so that the snapshot holds the pre-add
            // basket.
            ResetBasket();

            // A user who is not authenticated is flagged as anonymous to the service. Currency,
            // culture and location come from the user context.
            var results = this._basketServiceClient.AddProductsToBasket(
                this._userContextManager.Username,
                !this._userContextManager.IsAuthenticated,
                this._yosemiteConfiguration.BasketName,
                productId,
                quantity,
                this._userContextManager.CurrencyId,
                this._userContextManager.CultureId,
                this._userContextManager.Location.ToServiceParameter());
            LogUnavailableProducts(results, productId);

            // Returns true when the added product is at least partly dispatched; NoStock or any
            // other state for it gives false.
            return results.Any(r => r.ProductId == productId && (r.State == BasketEntryState.Dispatched || r.State == BasketEntryState.PartialyDispatched));
        }

        /// <summary>
        /// Updates products that are already in the basket to updated values from the catalogue
        /// </summary>
        public void UpdateBasket()
        {
            // This null check reads Basket, which loads the basket if it has not been loaded yet.
            if (Basket != null)
            {
                UpdateBasket(this._userContextManager.Username);
            }
        }

        /// <summary>
        /// Transferts an authentified user basket to anonymous
        /// </summary>
        public void TransfertBasketToAnonymous()
        {
            TransfertBasketTo(this._userContextManager.AnonymousUsername);
        }

        public void TransfertBasketTo(string username)
        {
            // Moves the basket from the current username to the given one. The basket is updated
            // under the new name only when the service returns a non-empty string.
            var result = this._basketServiceClient.TransferBasket(this._userContextManager.Username, username, this._yosemiteConfiguration.BasketName);

            if (!String.IsNullOrEmpty(result))
            {
                UpdateBasket(username);
            }
        }

        public int BasketCount()
        {
            var basketCountResult = this._basketServiceClient.GetBasketProductsCount(this._userContextManager.Username, this._yosemiteConfiguration.BasketName);

            // The configured count type chooses which of the four service counts is returned. Any
            // value not listed falls back to the distinct product count.
            switch (this._yosemiteConfiguration.BasketCount)
            {
                case YosemiteConfiguration.BasketCountValue.ProductsCount:
                    return basketCountResult.ProductsCount;
                case YosemiteConfiguration.BasketCountValue.ProductsAndGiftsCount:
                    return basketCountResult.ProductsAndGiftsCount;
                case YosemiteConfiguration.BasketCountValue.DistinctProductsAndGiftsCount:
                    return basketCountResult.DistinctProductsAndGiftsCount;
                default:
                    return basketCountResult.DistinctProductsCount;
            }
        }

        /// <summary>
        /// Updates the quantity of a given product from the basket
        /// If the given quantity is zero then the product is removed
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="quantity"></param>
        /// <param name="orderSubsetId"></param>
        private void UpdateQuantity(Guid productId, int quantity, Guid? orderSubsetId = null)
        {
            // The pre-change basket is saved here as well, so products removed by this call can
            // still be named in warnings.
            ResetBasket();

            // A null orderSubsetId is passed through to the service unchanged.
            var results = this._basketServiceClient.UpdateProductQuantity(this._userContextManager.Username, this._yosemiteConfiguration.BasketName, orderSubsetId, productId, quantity);
            LogUnavailableProducts(results);
        }

        /// <summary>
        /// Updates the quantity of a given product from the basket
        /// If the given quantity is zero then the product is removed
        /// </summary>
        /// <param name="orderSubsetId"></param>
        /// <param name="productId"></param>
        /// <param name="quantity"></param>
        public void UpdateQuantity(Guid orderSubsetId, Guid productId, int quantity)
        {
            UpdateQuantity(productId, quantity, orderSubsetId);
        }

        /// <summary>
        /// Removes the given product from the basket
        /// </summary>
        /// <param name="orderSubsetId"></param>
        /// <param name="productId"></param>
        public void Remove(Guid orderSubsetId, Guid productId)
        {
            UpdateQuantity(orderSubsetId, productId, 0);
        }

        /// <summary>
        /// The result goes straight back to the caller from the service, keyed by Guid, and no
        /// notifications are raised.
        /// </summary>
        public Dictionary<Guid, IEnumerable<ShippingRateValue>> GetShippingRates()
        {
            return this._basketServiceClient.GetShippingRateValues(this._userContextManager.Username, this._yosemiteConfiguration.BasketName, this._userContextManager.CultureId);
        }

        public void SetShippingRates(Dictionary<Guid, string> shippingRates)
        {
            // The result entries are reported like any basket change, but the cached basket is not
            // reset here.
            var results = this._basketServiceClient.SetShippingRateValues(this._userContextManager.Username, this._yosemiteConfiguration.BasketName, shippingRates);
            LogUnavailableProducts(results);
        }

        /// <summary>
        /// Modify the given lineitem with the given product and quantity
        /// </summary>
        /// <param name="previousProductId"></param>
        /// <param name="productId"></param>
        /// <param name="quantity"></param>
        public void Modify(Guid orderSubsetId, Guid previousProductId, Guid productId, int quantity)
        {
            // Line items for the old product are taken before AddProduct, because AddProduct
            // resets the cache and the snapshot would no longer be at hand.
            var concernedProductsLineItems = Basket.OrderSubsets.SelectMany(os => os.LineItems).Where(li => li.ProductId == previousProductId).ToList();
            // The old product is reduced only when the new product was at least partly dispatched
            // and the old one was actually in the basket.
            if (AddProduct(productId, quantity) && concernedProductsLineItems.Any())
            {
                var previousProductQuantity = concernedProductsLineItems.Sum(ppli => ppli.Quantity);
                if (previousProductQuantity > 0)
                {
                    var sameOrderSubsetProductLineItemsQuantity = concernedProductsLineItems.Where(li => li.OrderSubsetId == orderSubsetId).Sum(ppli => ppli.Quantity);
                    // The old product keeps only its quantity outside the given order subset. For
                    // example, 2 units in this subset and 3 in another give a total of 5 minus 2,
                    // so 3 is set. With all 5 units in this subset, the result is 0.
                    var newProductQuantity = previousProductQuantity - sameOrderSubsetProductLineItemsQuantity;

                    // No order subset is passed here, so the service applies the new quantity
                    // without a subset id.
                    UpdateQuantity(previousProductId, newProductQuantity);
                }
            }
        }

        /// <summary>
        /// Apply the given promo code to the basket
        /// </summary>
        /// <param name="promoCode"></param>
        public void AddPromoCode(string promoCode)
        {
            var results = this._basketServiceClient.ApplyPromoCode(this._userContextManager.Username, this._yosemiteConfiguration.BasketName, promoCode);
            // The promo code matches a result regardless of case, and it must have the applied
            // state. Otherwise one generic warning is shown whatever the individual results were.
            var successfullyApplied =
                results.Any(
                    r =>
                        String.Equals(promoCode, r.PromoCode, StringComparison.OrdinalIgnoreCase) &&
                        r.State == PromoCodeEntryState.PromoCodeApplied);

            if (!successfullyApplied)
            {
                this._notifier.Notify(NotificationType.Warning, BasketManagerResource.PromoCodeNotApplicationWarningMessage);
            }
        }

        /// <summary>
        /// Remove the given promo code from the basket
        /// </summary>
        /// <param name="promoCode"></param>
        public void RemovePromoCode(string promoCode)
        {
            var results = this._basketServiceClient.RemovePromoCode(this._userContextManager.Username, this._yosemiteConfiguration.BasketName, promoCode);

            // The check mirrors AddPromoCode: the match ignores case and the result must be in the
            // removed state.
            var successfullyRemoved =
                results.Any(
                    r =>
                        String.Equals(promoCode, r.PromoCode, StringComparison.OrdinalIgnoreCase) &&
                        r.State == PromoCodeEntryState.PromoCodeRemoved);

            if (!successfullyRemoved)
            {
                this._notifier.Notify(NotificationType.Warning, BasketManagerResource.PromoCodeNotRemovedWarningMessage);
            }
        }

        public void SetRawAddresses(Address shippingAddress, Address billingAddress)
        {
            // A null billing address falls back to the shipping address. The service takes the
            // billing address before the shipping address.
            var results = this._basketServiceClient.SetRawAddressToBasket(this._userContextManager.Username, this._yosemiteConfiguration.BasketName, billingAddress ?? shippingAddress, shippingAddress);
            LogUnavailableProducts(results);
        }

        public void SetAddresses(Guid shippingAddressId, Guid? billingAddressId)
        {
            // The same fallback applies here: when no billing address id is given, the shipping
            // address id is sent as the billing address.
            var results = this._basketServiceClient.SetCustomerAddressToBasket(this._userContextManager.Username, this._yosemiteConfiguration.BasketName, billingAddressId ?? shippingAddressId, shippingAddressId);
            LogUnavailableProducts(results);
        }

		public string GetBasketHash()
		{
			// Reads the hash from the service on every call, without touching the cached basket.
			return this._basketServiceClient.GetBasketHash(_userContextManager.Username, _yosemiteConfiguration.BasketName);
		}

		public SaveAsOrderResult SaveAsOrder(string basketHash, string channel = null)
		{
			// Sends the caller's hash, the request's UserHostName and the optional channel, which
			// defaults to null. The cached basket is not reset afterwards.
			return _basketServiceClient.SaveAsOrder(_userContextManager.Username, _yosemiteConfiguration.BasketName,
				basketHash,
				this._httpContext.Request.UserHostName, channel);
		}
	}
}
