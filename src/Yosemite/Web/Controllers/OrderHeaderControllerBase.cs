/*
 * Turns an OrderHeader into a BasketViewModel in three layers. The header overload fills totals,
 * the subset overload builds one model per subset, and the line overload builds each line.
 * DisplayTax is read once and passed down, so every amount uses the same tax basis. Catalog
 * products and carriers are each fetched in one batch per call and then looked up in memory for
 * each line and subset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melreza.WebStore.Client;
using Melreza.WebStore.Services.Contract.Data.Store;
using Melreza.WebStore.Yosemite.Web.Models.Basket;
using Melreza.WebStore.Yosemite.Web.Models.Shared;
using Melreza.WebStore.Yosemite.Web.Runtime.Configuration;
using Melreza.WebStore.Yosemite.Web.Runtime.Extensions;
using Melreza.WebStore.Yosemite.Web.Runtime.Managers;
using Melreza.WebStore.Yosemite.Web.Runtime.Notifier;

namespace Melreza.WebStore.Yosemite.Web.Controllers
{
    /// <summary>
    /// Base of the controllers that show a basket or an order as a table of lines.
    /// </summary>
    public abstract class OrderHeaderControllerBase : BaseController
    {
        private readonly ICatalogManager _catalogManager;
        private readonly IUserContextManager _userContextManager;
        private readonly YosemiteConfiguration _yosemiteConfiguration;

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderHeaderControllerBase" /> class.
        /// </summary>
        /// <param name="userContextManager">The user context manager.</param>
        /// <param name="notifier">The notifier.</param>
        /// <param name="yosemiteConfiguration">The configuration.</param>
        /// <param name="catalogManager">The catalog manager.</param>
        protected OrderHeaderControllerBase(IUserContextManager userContextManager, INotifier notifier, YosemiteConfiguration yosemiteConfiguration, ICatalogManager catalogManager)
            : base(userContextManager, notifier, yosemiteConfiguration)
        {
            _catalogManager = catalogManager;
            _userContextManager = userContextManager;
            _yosemiteConfiguration = yosemiteConfiguration;
        }

        /// <summary>
        /// Builds the table of a basket or of an order; none gives an empty table.
        /// </summary>
        /// <param name="orderHeader">The basket or the order.</param>
        /// <param name="editable">Whether lines can be changed.</param>
        /// <param name="promoCode">The promo code entered by the user.</param>
        /// <param name="onlyTaxesDisplaySettings">Whether only the totals are shown (the model's OnlyMobile).</param>
        /// <returns>The basket view model.</returns>
        protected BasketViewModel GetModel(OrderHeader orderHeader, bool editable, string promoCode, bool? onlyTaxesDisplaySettings)
        {
            // Captured once so the header, subsets and lines all choose between taxed and untaxed
            // amounts the same way.
            var displayTax = _userContextManager.DisplayTax;
            // Filled before the null check, so even an empty model keeps the edit flag, the promo
            // code and the tax setting; a null onlyTaxesDisplaySettings becomes false.
            var model = new BasketViewModel { IsEditable = editable, PromoCode = promoCode, OnlyMobile = onlyTaxesDisplaySettings ?? false, DisplayTax = displayTax };
            if (orderHeader == null)
            {
                return model;
            }

            model.PromoCodes = orderHeader.PromoCodes;
            // Both totals and the tax sum are filled whatever DisplayTax is. Taxes adds line taxes
            // and shipping taxes, each taken after the discounts that apply to it.
            model.Total = orderHeader.OrderTotalIncludingDiscount;
            model.TotalTaxIncluded = orderHeader.OrderTotalIncludingTotalDiscountAndTaxes;
            model.Taxes = orderHeader.LineItemsTaxesConsideringUnitDiscount + orderHeader.ShippingTaxesConsideringShippingDiscount;
            model.OrderSubSets = GetModel(orderHeader.OrderSubsets, displayTax);
            return model;
        }

        /// <summary>
        /// Orders subsets by OrderSubsetId and builds each one's lines. Throws if orderSubsets or a
        /// subset's LineItems is null, since LINQ rejects null sources.
        /// </summary>
        private IEnumerable<BasketViewModel.OrderSubSetViewModel> GetModel(IEnumerable<OrderSubset> orderSubsets, bool displayTax)
        {
            // Brands and variants come from the catalog; a product gone from it keeps the order's own data.
            var productIds = orderSubsets.SelectMany(os => os.LineItems).Where(li => li.ProductId.HasValue).Select(li => li.ProductId.Value).Distinct().ToArray();
            // Only ReferenceProduct results are kept; the lines of any other product get a null
            // product. ToDictionary throws if the manager returns the same ProductId twice.
            var products = _catalogManager.GetProducts(productIds).OfType<ReferenceProduct>().ToDictionary(p => p.ProductId);
            // Carriers without a file are dropped here, so a subset whose carrier has no logo gets
            // a null CarrierLogo.
            var carriers = _catalogManager.GetCarriers().Where(c => c.File != null).ToArray();

            // The output follows OrderSubsetId order, not the order the header stores subsets in.
            return orderSubsets.OrderBy(os => os.OrderSubsetId).Select(os =>
            {
                // A null or empty name falls back to the code: name "" with code "EXP" shows
                // "EXP". That text is also the logo's alternate text.
                var carrierName = string.IsNullOrEmpty(os.CarrierName) ? os.CarrierCode : os.CarrierName;
                // A line whose ProductId is null or absent from the fetched products gets a null
                // product. ToList materializes the lines once, so the sum below does not rebuild
                // them.
                var lineItems = os.LineItems.Select(li => GetModel(li, li.ProductId.HasValue && products.ContainsKey(li.ProductId.Value) ? products[li.ProductId.Value] : null, displayTax)).ToList();
                // ShippingTax is the taxed rate minus the untaxed rate (12.00 - 10.00 = 2.00)
                // whatever displayTax is, while ShippingCost picks one of the two. When several
                // carriers share a code, the first with a file gives the logo. LineItemsTotal adds
                // the line totals already chosen by displayTax.
                return new BasketViewModel.OrderSubSetViewModel
                {
                    IsVirtual = os.IsVirtual,
                    OrderSubsetId = os.OrderSubsetId,
                    CarrierName = carrierName,
                    ShippingRateDescription = os.ShippingRateDescription,
                    ShippingCost = displayTax ? os.ShippingRateValueIncludingDiscountAndTaxes : os.ShippingRateValueIncludingDiscount,
                    ShippingTax = os.ShippingRateValueIncludingDiscountAndTaxes - os.ShippingRateValueIncludingDiscount,
                    CarrierLogo = carriers.Where(c => c.Code == os.CarrierCode).Select(c => new ImageViewModel(c.File, carrierName)).FirstOrDefault(),
                    LineItems = lineItems,
                    LineItemsTotal = lineItems.Sum(li => li.LineItemTotal)
                };
            }).ToList();
        }

        /// <summary>
        /// Builds one line's model. A null product leaves BrandCode null and IsVariant false; all
        /// other fields come from the line item itself.
        /// </summary>
        private BasketViewModel.LineItemViewModel GetModel(LineItem lineItem, ReferenceProduct product, bool displayTax)
        {
            // An empty or null product name shows the SKU instead. The result is also the image's
            // alternate text.
            var name = string.IsNullOrEmpty(lineItem.ProductName) ? lineItem.SKU : lineItem.ProductName;
            // The product's own brand wins; only when it is null is the brand taken from
            // GetBaseProduct().
            var brand = product == null ? null : product.Brand ?? product.GetBaseProduct().Brand;
            // A null list becomes empty, so the image and facet queries below need no null checks
            // and yield no image and no facets.
            var productDetails = lineItem.ProductDetails ?? Enumerable.Empty<ProductDetail>();
            // Image is the first file of the first detail whose code equals
            // ProductImageAttributeCode ignoring case, skipping details with null Files. A facet's
            // value is the first non-null of list, string, int, decimal, boolean and date-time, in
            // that order. When all are null, Convert.ToString gives an empty string.
            return new BasketViewModel.LineItemViewModel
            {
                SKU = lineItem.SKU,
                Name = name,
                ProductId = lineItem.ProductId,
                Quantity = lineItem.Quantity,
                CatalogCode = lineItem.CatalogCode,
                BrandCode = brand == null ? null : brand.Code,
                IsVariant = product is VariantProduct,
                UnitPrice = displayTax ? lineItem.UnitPriceIncludingUnitDiscountAndUnitTaxesConsideringUnitDiscount : lineItem.UnitPriceIncludingUnitDiscount,
                LineItemTotal = displayTax ? lineItem.TotalIncludingDiscountAndTaxesConsideringUnitDiscount : lineItem.TotalIncludingDiscount,
                Image = productDetails.Where(pd => string.Equals(_yosemiteConfiguration.ProductImageAttributeCode, pd.Code, StringComparison.OrdinalIgnoreCase) && pd.Files != null)
                    .SelectMany(pd => pd.Files).Select(fd => new ImageViewModel(fd, name)).FirstOrDefault(),
                // The facets are what tells variants apart (size, colour...).
                ProductDetails = productDetails.Where(pd => pd.State.HasFlag(ProductAttributeState.IsFacet)).Select(pd => new BasketViewModel.ProductDetailViewModel
                {
                    Name = pd.Code,
                    Value = Convert.ToString(pd.ListValue ?? pd.StringValue ?? (object)pd.IntValue ?? (object)pd.DecimalValue ?? (object)pd.BooleanValue ?? pd.DateTimeValue)
                }).ToList()
            };
        }
    }
}
