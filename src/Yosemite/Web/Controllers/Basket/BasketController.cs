using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Melreza.WebStore.Yosemite.Web.Controllers.Common;
using Melreza.WebStore.Yosemite.Web.Models.Basket;
using Melreza.WebStore.Yosemite.Web.Models.Shared;
using Melreza.WebStore.Yosemite.Web.Runtime.Configuration;
using Melreza.WebStore.Yosemite.Web.Runtime.Managers;
using Melreza.WebStore.Yosemite.Web.Runtime.Notifier;
using Melreza.WebStore.Yosemite.Web.Runtime.Web.Mvc;

namespace Melreza.WebStore.Yosemite.Web.Controllers.Basket
{
    /// <summary>
    /// Basket Controller
    /// </summary>
    public class BasketController : OrderHeaderControllerBase
    {
        #region Fields (7)

        private readonly INotifier _notifier;
        private readonly IBasketManager _basketManager;
        private readonly ICatalogManager _catalogManager;
        private readonly IOrderManager _orderManager;
        private readonly IUserContextManager _userContextManager;
        private readonly IStoreContextManager _storeContextManager;
        private readonly YosemiteConfiguration _yosemiteConfiguration;

        #endregion Fields

        #region Constructors (1)

        /// <summary>
        /// Initializes a new instance of the <see cref="BasketController"/> class.
        /// </summary>
        /// <param name="yosemiteConfiguration">Yosemite configuration</param>
        /// <param name="userContextManager">The <see cref="IUserContextManager"/> instance</param>
        /// <param name="storeContextManager">The <see cref="IStoreContextManager"/> instance</param>
        /// <param name="notifier">The <see cref="INotifier"/> instance</param>
        /// <param name="basketManager">The <see cref="IBasketManager"/> instance</param>
        /// <param name="catalogManager">The <see cref="ICatalogManager"/> instance</param>
        /// <param name="orderManager">The <see cref="IOrderManager"/> instance</param>             
        public BasketController(YosemiteConfiguration yosemiteConfiguration, IUserContextManager userContextManager, IStoreContextManager storeContextManager, INotifier notifier, IBasketManager basketManager, ICatalogManager catalogManager, IOrderManager orderManager)
            : base(userContextManager, notifier, yosemiteConfiguration, catalogManager)
        {
            _notifier = notifier;
            _basketManager = basketManager;
            _catalogManager = catalogManager;
            _orderManager = orderManager;
            _userContextManager = userContextManager;
            _storeContextManager = storeContextManager;
            _yosemiteConfiguration = yosemiteConfiguration;
        }

        #endregion Constructors

        #region Methods (14)

        // Public Methods (12) 

        /// <summary>
        /// Returns the number of products in the basket
        /// </summary>
        /// <returns>The count</returns>
        [HttpGet, NoCache]
        public ActionResult Count()
        {
            return Json(_basketManager.BasketCount(), JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Adds the specified product to the basket
        /// </summary>
        /// <param name="productId">The product id</param>
        /// <param name="quantity">The quantity</param>
        /// <returns>Updated page Javascript</returns>
        [HttpPost]
        public ActionResult Add(Guid productId, int quantity)
        {
            _basketManager.AddProduct(productId, quantity);
            return JavascriptNotifications();
        }

        /// <summary>
        /// Gets the basket as a partial view
        /// </summary>
        /// <param name="editable">A value indicating whether the basket is editable</param>
        /// <param name="promoCode">The promoCode entered by the user</param>
        /// <returns>An <see cref="ActionResult"/></returns>
        [NoCache]
        public ActionResult Get(bool editable, string promoCode)
        {
            var model = GetModel(editable, promoCode);
            return PartialView("Basket", model);
        }

        /// <summary>
        /// Displays the basket
        /// </summary>
        /// <returns>A view for display</returns>
        [HttpGet]
        public ActionResult Index()
        {
            // Only the flag is used here. The reinsurance block shows when a campaign exists.
            bool noReinsCampaign;
            _catalogManager.GetReinsuranceBlocks(out noReinsCampaign);
            var model = new IndexViewModel { HasReinsuranceBlock = !noReinsCampaign };
            return View(model);
        }

        /// <summary>
        /// Updates the basket quantity
        /// </summary>
        /// <param name="orderSubsetId">The order subset id</param>
        /// <param name="productId">The product id</param>
        /// <param name="quantity">The quantity</param>
        /// <returns>Updated page Javascript</returns>
        [HttpPost]
        public ActionResult UpdateQuantity(Guid orderSubsetId, Guid productId, int quantity)
        {
            _basketManager.UpdateQuantity(orderSubsetId, productId, quantity);
            return JavascriptNotifications();
        }

        /// <summary>
        /// Removes the specified product from the basket
        /// </summary>
        /// <param name="orderSubsetId">The order subset id</param>
        /// <param name="productId">The product id</param>
        /// <returns>Updated page Javascript</returns>
        [HttpPost]
        public ActionResult Remove(Guid orderSubsetId, Guid productId)
        {
            _basketManager.Remove(orderSubsetId, productId);
            return JavascriptNotifications();
        }

        [HttpGet, NoCache]
        public ActionResult EstimateShipping(Guid orderSubsetId)
        {
            var model = new EstimateShippingViewModel { OrderSubSetId = orderSubsetId };
            // The first display prefills the user's saved location and the country list.
            InitializeModel(model);
            return PartialView(model);
        }

        [HttpPost]
        public ActionResult EstimateShipping(EstimateShippingViewModel model)
        {
            // The second valid post, after rates were listed, commits the selection.
            if (ModelState.IsValid && model.ShippingRatesRetrieved)
            {
                // Only this subset's chosen rate code is sent. The page then reloads so the basket
                // shows the new shipping cost.
                _basketManager.SetShippingRates(new Dictionary<Guid, string> { { model.OrderSubSetId, model.Code } });
                return JavascriptRedirect("Index", "Basket");
            }
            // Reached when the model is valid, or when rates were already shown and the post is
            // invalid. An invalid first post skips this and only reinitializes the form lists.
            // Once rates are shown, a failed validation still rebuilds and shows the rate list.
            if ((ModelState.IsValid && !model.ShippingRatesRetrieved) || model.ShippingRatesRetrieved)
            {
                if (!model.ShippingRatesRetrieved)
                {
                    // The location is saved only when country, region or postcode differ from the
                    // user's current location. The old country is kept so CancelShippingEstimation
                    // can restore it.
                    if (_userContextManager.Location.CountryId != model.CountryId || _userContextManager.Location.RegionId != model.RegionId || !string.Equals(_userContextManager.Location.ZipCode, model.ZipCode))
                    {
                        var previousCountryId = _userContextManager.Location.CountryId;
                        // CountryId is read with .Value here. This relies on a valid model having
                        // a country.
                        _userContextManager.SetLocation(model.CountryId.Value, model.RegionId, model.ZipCode);
                        // If setting the location raised notifications, the estimate stops and the
                        // basket page reloads to show them.
                        if (_notifier.Notifications.Any()) return JavascriptRedirect("Index", "Basket");
                        model.PreviousCountryId = previousCountryId;
                    }
                }

                // GetShippingRates can hold rates for several order subsets. Only the rates for
                // the subset being estimated are kept. This query is deferred and runs again below
                // when the current code is matched.
                var shippingRatesForSubSet =
                    _basketManager.GetShippingRates().Where(kvp => kvp.Key == model.OrderSubSetId).SelectMany(kvp => kvp.Value);
                // Carrier label falls back from name to code. Logo alt text falls back to that
                // label. Cost includes tax only when the user context displays tax. The list is
                // sorted by displayed cost, cheapest first.
                model.ShippingRates = shippingRatesForSubSet.Select(sr =>
                     {
                         var carrierLabel = string.IsNullOrEmpty(sr.CarrierName) ? sr.CarrierCode : sr.CarrierName;
                         var logoTitle = string.IsNullOrEmpty(sr.LogoAlternateText) ? carrierLabel : sr.LogoAlternateText;
                         return new EstimateShippingViewModel.ShippingRateViewModel
                         {
                             CarrierName = carrierLabel,
                             Code = sr.ShippingRateCode,
							    Description = sr.ShippingRateDescription,
                             ShippingCost = _userContextManager.DisplayTax ? sr.PriceTaxIncluded : sr.Price,
                             CarrierLogo = new ImageViewModel(sr.LogoUrl, sr.LogoTitle, logoTitle)
                         };
                    }).OrderBy(sr => sr.ShippingCost).ToList();
                // If no rate was picked, the subset's saved rate is preselected, but only if it is
                // still offered. The match ignores case, and the offered code is what gets stored.
                // With no match, Code stays null.
                if (string.IsNullOrEmpty(model.Code))
                {
                    var shippingRateCode =
                        _basketManager.Basket.OrderSubsets.Where(os => os.OrderSubsetId == model.OrderSubSetId).Select(os => os.ShippingRateCode).FirstOrDefault();

                    model.Code =
                        shippingRatesForSubSet.Where(sr => string.Equals(sr.ShippingRateCode, shippingRateCode, StringComparison.OrdinalIgnoreCase)).Select(sr => sr.ShippingRateCode).FirstOrDefault();
                }
                // This marks the view as showing rates, so the next valid post saves the chosen
                // code instead of fetching again.
                model.ShippingRatesRetrieved = true;
                // The country name falls back from Name to ISO3 code to ISO2 code. It is null if
                // the country is not in the store's list.
                model.CountryName = _userContextManager.StoreContext.AvailableCountries.Where(ac => ac.CountryId == model.CountryId).Select(ac=>string.IsNullOrEmpty(ac.Name) ? string.IsNullOrEmpty(ac.ISO3Code) ? ac.ISO2Code : ac.ISO3Code : ac.Name).FirstOrDefault();
                // The region name is looked up only when a region was given. It uses the user's
                // culture and falls back to the region code.
                if (model.RegionId.HasValue)
                {
                    model.RegionName =
                        _storeContextManager.GetRegions(model.CountryId.Value, _userContextManager.CultureId)
                            .Where(r => r.RegionId == model.RegionId)
                            .Select(r => string.IsNullOrEmpty(r.Name) ? r.Code : r.Name)
                            .FirstOrDefault();
                }
            }
            else if (!ModelState.IsValid && !model.ShippingRatesRetrieved)
            {
                InitializeModel(model);
            }
            return PartialView(model);
        }

        [HttpPost]
        public ActionResult CancelShippingEstimation(int previousCountryId)
        {
            // Restores the country saved before the estimate. Region and postcode are cleared, not
            // restored.
            _userContextManager.SetLocation(previousCountryId, null, null);
            return JavascriptRedirect("Index", "Basket");
        }

        /// <summary>
        /// Modifies a line item in the basket
        /// </summary>
        /// <param name="orderSubsetId">The order subset id</param>
        /// <param name="previousProductId">The previous product id</param>
        /// <param name="productId">The product id</param>
        /// <param name="quantity">The quantity</param>
        /// <returns>A redirection to basket</returns>
        [HttpPost]
        public ActionResult Modify(Guid orderSubsetId, Guid previousProductId, Guid productId, int quantity)
        {
            // Same product means only the quantity changed, so the lighter UpdateQuantity path is
            // used. Otherwise the line is replaced with the new product.
            if (previousProductId == productId)
            {
                _basketManager.UpdateQuantity(orderSubsetId, productId, quantity);
            }
            else
            {
                _basketManager.Modify(orderSubsetId, previousProductId, productId, quantity);
            }
            return JavascriptRedirect("Index", "Basket");
        }

        /// <summary>
        /// Adds a promocode to the basket
        /// </summary>
        /// <param name="promoCode">The promoCode</param>
        /// <returns>An <see cref="ActionResult"/></returns>
        [HttpPost]
        public ActionResult AddPromoCode(string promoCode)
        {
            // Empty or null codes are ignored. Surrounding spaces are trimmed before the code
            // reaches the basket.
            if (!string.IsNullOrEmpty(promoCode))
            {
                _basketManager.AddPromoCode(promoCode.Trim());
            }
            return JavascriptNotifications();
        }

        /// <summary>
        /// Removes the specified promocode from the basket
        /// </summary>
        /// <param name="promoCode">The promoCode</param>
        /// <returns>Updated page Javascript</returns>
        [HttpPost]
        public ActionResult RemovePromoCode(string promoCode)
        {
            // Trimmed the same way as in AddPromoCode, so a code added with spaces can still be
            // removed.
            if (!string.IsNullOrEmpty(promoCode))
            {
                _basketManager.RemovePromoCode(promoCode.Trim());
            }
            return JavascriptNotifications();
        }

        // Private Methods (2) 

        /// <summary>
        /// Gets the model.
        /// </summary>
        /// <param name="editable">if set to <c>true</c> the basket is editable.If the property editable is true you can remove products, 
        /// or update their quantities.</param>
        /// <param name="promoCode">The promoCode entered by the user</param>
        /// <returns>An instance of <see cref="BasketViewModel"/></returns>
        private BasketViewModel GetModel(bool editable, string promoCode)
        {
            // Passing false for onlyTaxesDisplaySettings builds the full basket model, not only
            // the tax display settings.
            return GetModel(_basketManager.Basket, editable, promoCode, onlyTaxesDisplaySettings: false);
        }

        private void InitializeModel(EstimateShippingViewModel model)
        {
           
            // Defaults come from the user's location only when no country was posted. Region and
            // postcode are filled only where still empty, so posted values win.
            if (!model.CountryId.HasValue)
            {
                model.CountryId = _userContextManager.Location.CountryId;
                if (!model.RegionId.HasValue) model.RegionId = _userContextManager.Location.RegionId;
                if (string.IsNullOrEmpty(model.ZipCode)) model.ZipCode = _userContextManager.Location.ZipCode;
            }
            // Countries are shown by name, else ISO3, else ISO2, sorted alphabetically by that
            // text. The value is the country id as a string.
            model.AvailableCountries = _userContextManager.StoreContext.AvailableCountries
                .Select(ac => new SelectListItem { Value = ac.CountryId.ToString(), Text = string.IsNullOrEmpty(ac.Name) ? string.IsNullOrEmpty(ac.ISO3Code) ? ac.ISO2Code : ac.ISO3Code : ac.Name })
                .OrderBy(si => si.Text).ToList();
        }

        #endregion Methods
    }
}
