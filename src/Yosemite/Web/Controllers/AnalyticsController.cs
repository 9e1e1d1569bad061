/*
 * Builds the analytics partial views for the storefront. Tracking passes on the configured
 * tracking id. OrderTracking loads a placed order through GetOrderTrackingModel, which flattens it
 * into price strings, a location and line items, calling FormatPrice for every amount,
 * FormatProductDetails for each line item and ICatalogManager for category names. PaymentTracking
 * passes a basket hash and payment mode along with the URL of the configured "OrderCreated"
 * virtual page. Tax display and currencies come from the shared user context, and the tracking id
 * and virtual pages come from YosemiteConfiguration.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Web.Mvc;
using Melreza.WebStore.Services.Contract.Data.Store;
using Melreza.WebStore.Yosemite.Web.Models.Analytics;
using Melreza.WebStore.Yosemite.Web.Resources.Views.Shared;
using Melreza.WebStore.Yosemite.Web.Runtime.Configuration;
using Melreza.WebStore.Yosemite.Web.Runtime.Extensions;
using Melreza.WebStore.Yosemite.Web.Runtime.Managers;
using Melreza.WebStore.Yosemite.Web.Runtime.Notifier;
using Melreza.WebStore.Yosemite.Web.Runtime.Web.Mvc;
using OrderTrackingResources = Melreza.WebStore.Yosemite.Web.Resources.Views.Analytics.OrderTracking;

namespace Melreza.WebStore.Yosemite.Web.Controllers
{
    public class AnalyticsController : BaseController
    {
        /// <summary>
        /// Key compared, ignoring case, with each virtual page's On value to find the URL that
        /// PaymentTracking sends.
        /// </summary>
        private const string OrderCreatedVirtualPageOn = "OrderCreated";

        private readonly IOrderManager _orderManager;
        private readonly ICatalogManager _catalogManager;
        private readonly IUserContextManager _userContextManager;
        private readonly YosemiteConfiguration _yosemiteConfiguration;

        /// <summary>
        /// Returns the Url of the first configured virtual page whose On equals the key, ignoring
        /// case, or an empty string when none matches. Cast&lt;PageElement&gt; lets LINQ query the
        /// configured collection.
        /// </summary>
        private string GetVirtualPageUrl(string on)
        {
            var virtualPage = _yosemiteConfiguration.Analytics.VirtualPages.Cast<PageElement>().FirstOrDefault(vp => string.Equals(vp.On, on, StringComparison.OrdinalIgnoreCase));
            if (virtualPage != null)
            {
                return virtualPage.Url;
            }
            return string.Empty;
        }

        /// <summary>
        /// Rounds to two places with banker's rounding and formats with the invariant culture, so
        /// the decimal separator is a dot whatever the request culture. For example, 12.345 becomes
        /// "12.34" and 12.355 becomes "12.36", because a tie goes to the even last digit.
        /// </summary>
        private string FormatPrice(decimal price)
        {
            return decimal.Round(price, 2, MidpointRounding.ToEven).ToString(CultureInfo.InvariantCulture).Replace(",", string.Empty);
        }

        /// <summary>
        /// Joins the facet attributes of a line item with " - ", each written as Code=Value, with
        /// the value read according to the attribute's Type, ignoring case; for example "Color=Red
        /// - Size=42".
        /// </summary>
        private string FormatProductDetails(LineItem lineItem)
        {
            var itemProductDetails = lineItem.ProductDetails.Where(pd => pd.State.HasFlag(ProductAttributeState.IsFacet)).Select(pd =>
            {
                string pdValue;
                if ("boolean".Equals(pd.Type, StringComparison.OrdinalIgnoreCase))
                {
                    // A missing boolean counts as false and shows the No label.
                    pdValue = pd.BooleanValue != null && pd.BooleanValue.Value ? OrderTrackingResources.YesLabelText : OrderTrackingResources.NoLabelText;
                }
                else if ("dateTime".Equals(pd.Type, StringComparison.OrdinalIgnoreCase))
                {
                    pdValue = (pd.DateTimeValue != null) ? pd.DateTimeValue.Value.ToLocalTimeZoneString() : string.Empty;
                }
                else if ("decimal".Equals(pd.Type, StringComparison.OrdinalIgnoreCase))
                {
                    pdValue = (pd.DecimalValue != null) ? pd.DecimalValue.Value.ToString() : string.Empty;
                }
                else if ("integer".Equals(pd.Type, StringComparison.OrdinalIgnoreCase))
                {
                    pdValue = (pd.IntValue != null) ? pd.IntValue.Value.ToString() : string.Empty;
                }
                else if ("list".Equals(pd.Type, StringComparison.OrdinalIgnoreCase))
                {
                    pdValue = pd.ListValue;
                }
                else if ("string".Equals(pd.Type, StringComparison.OrdinalIgnoreCase))
                {
                    pdValue = pd.StringValue;
                }
                else
                {
                    // An unrecognised type still yields an entry, with nothing after the equals
                    // sign.
                    pdValue = string.Empty;
                }
                return string.Format("{0}={1}", pd.Code, pdValue);
            });

            // Aggregate without a seed throws on an empty sequence, so a line item with no facet
            // attributes returns an empty string here.
            if (!itemProductDetails.Any())
            {
                return string.Empty;
            }

            return itemProductDetails.Where(pd => !string.IsNullOrEmpty(pd)).Aggregate((current, next) => string.Format("{0} - {1}", current, next));
        }

        /// <summary>
        /// Returns null when the order does not exist, and OrderTracking then renders its partial
        /// with that null model.
        /// </summary>
        private OrderTrackingViewModel GetOrderTrackingModel(int orderNumber)
        {
            OrderTrackingViewModel model = null;

            var order = _orderManager.GetOrder(orderNumber);
            if (order == null)
            {
                return null;
            }

            // The order's currency is looked up among the store's available currencies; with no
            // match, CurrencyCode is null.
            var currency = _userContextManager.StoreContext.AvailableCurrencies.FirstOrDefault(ac => ac.CurrencyId == order.CurrencyId);
            // Location fields come from the shipping address, or from the billing address when the
            // order has no shipping address.
            var address = order.ShippingAddress ?? order.BillingAddress;

            // DisplayTax decides whether the totals and unit prices include taxes; Tracked is true
            // only when a tracking id is configured.
            model = new OrderTrackingViewModel
            {
                OrderNumber = order.OrderNumber,
                StoreName = Branding.StoreName,
                CityName = address.CityName,
                RegionName = address.RegionName,
                CountryName = address.CountryName,
                OrderTaxes = FormatPrice(order.OrderTaxes),
                CurrencyCode = currency != null ? currency.Code : null,
                Tracked = !string.IsNullOrEmpty(_yosemiteConfiguration.Analytics.TrackingId),
                OrderTotal = FormatPrice(_userContextManager.DisplayTax ? order.OrderTotalIncludingTotalDiscountAndTaxes : order.OrderTotalIncludingDiscount),
                ShippingTotal = FormatPrice(_userContextManager.DisplayTax ? order.ShippingTotalIncludingDiscountAndTaxes : order.ShippingTotalIncludingDiscount)
            };
            // Category names for every line item that has a product are fetched in one call and
            // matched back by ProductId below; line items without a ProductId are left out of the
            // request.
            var productIds = order.OrderSubsets.SelectMany(os => os.LineItems).Where(li => li.ProductId.HasValue).Select(li => li.ProductId.Value).ToArray();
            var categoryNames = _catalogManager.GetCategoryNames(productIds);

            // The Select is not materialised here, so each line item, FormatProductDetails
            // included, is projected only when Items is enumerated. CatalogName falls back to
            // CatalogCode when empty, and CategoryName is null when no name matches.
            model.Items = order.OrderSubsets.SelectMany(os => os.LineItems).Select(li => new OrderTrackingViewModel.TrackingItemViewModel()
            {
                SKU = li.SKU,
                Quantity = li.Quantity,
                ProductName = li.ProductName,
                ProductDetails = FormatProductDetails(li),
                CatalogName = string.IsNullOrEmpty(li.CatalogName) ? li.CatalogCode : li.CatalogName,
                CategoryName = categoryNames.Where(cn => cn.Key == li.ProductId).Select(cn => cn.Value).FirstOrDefault(),
                UnitPrice = FormatPrice(_userContextManager.DisplayTax ? li.UnitPriceIncludingUnitDiscountAndUnitTaxesConsideringUnitDiscount : li.UnitPriceIncludingUnitDiscount)
            });

            return model;
        }

        public AnalyticsController(IUserContextManager userContextManager, INotifier notifier, YosemiteConfiguration yosemiteConfiguration, IOrderManager orderManager, ICatalogManager catalogManager)
            : base(userContextManager, notifier, yosemiteConfiguration)
        {
            _orderManager = orderManager;
            _catalogManager = catalogManager;
            _userContextManager = userContextManager;
            _yosemiteConfiguration = yosemiteConfiguration;
        }

        [ChildActionOnly]
        public ActionResult Tracking()
        {
            var model = new AnalyticsViewModel
            {
                TrackingId = _yosemiteConfiguration.Analytics.TrackingId
            };

            return PartialView(model);
        }

        [ChildActionOnly]
        public ActionResult OrderTracking(int orderNumber)
        {
            var orderTrackingModel = GetOrderTrackingModel(orderNumber);
            return PartialView(orderTrackingModel);
        }

        /// <summary>
        /// TrackUrl is empty when no OrderCreated virtual page is configured.
        /// </summary>
        [HttpGet]
        public ActionResult PaymentTracking(string basketHash, string paymentMode)
        {
            var model = new PaymentTrackingViewModel
            {
                Hash = basketHash,
                PaymentMode = paymentMode,
                TrackUrl = GetVirtualPageUrl(OrderCreatedVirtualPageOn)
            };
            return PartialView(model);
        }
    }
}
