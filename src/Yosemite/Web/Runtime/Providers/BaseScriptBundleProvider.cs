/*
 * Builds the script bundles for the System.Web.Optimization bundling system: nine ScriptBundle
 * objects, each tied to its own virtual path and filled with JavaScript files. A page asks for a
 * bundle by that path. GetBundles keeps no state, so each call creates and fills new bundle
 * objects and returns them in one array. The common bundle is broad because it takes every
 * top-level .js file from two folders; the other bundles list single files by name. Several files
 * belong to more than one bundle, so each page type gets everything it needs from its own bundle.
 */
using System.Collections.Generic;
using System.Web.Optimization;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Providers
{
    /// <summary>
    /// Provide the base bundles.
    /// </summary>
    public class BaseScriptBundleProvider : IScriptBundleProvider
    {
        /// <summary>
        /// Create and provide the bundles.
        /// </summary>
        /// <returns>The ScriptBundle IEnumerable.</returns>
        public IEnumerable<ScriptBundle> GetBundles()
        {
            /**
             * Creation of the different bundles.
             */
            #region Creation of the bundles list
            var commonScripts = new ScriptBundle("~/Scripts/Common");
            // Each string is the virtual path that identifies a bundle. A path that looks nested,
            // such as ~/Scripts/Account/Address, still names its own bundle and is not part of
            // ~/Scripts/Account.
            var homeScripts = new ScriptBundle("~/Scripts/Home");
            var accountScripts = new ScriptBundle("~/Scripts/Account");
            var addressScripts = new ScriptBundle("~/Scripts/Account/Address");
            var ordersScripts = new ScriptBundle("~/Scripts/Account/Orders");
            var productListScripts = new ScriptBundle("~/Scripts/Catalog/ProductList");
            var productScripts = new ScriptBundle("~/Scripts/Catalog/Product");
            var basketScripts = new ScriptBundle("~/Scripts/Basket");
            var checkoutScripts = new ScriptBundle("~/Scripts/Checkout");
            #endregion

            /**
             * Adds the scripts to their corresponding bundles.
             */
            #region Linking sciptsfiles with bundles
            commonScripts.IncludeDirectory("~/Scripts", "*.js", false).
                IncludeDirectory("~/Scripts/jQuery.mvc", "*.js", false).
                Include("~/Scripts/Bindings/AllowBindings.js").
                Include("~/Scripts/Bindings/InitValueBinding.js").
                Include("~/Scripts/Yosemite/Yosemite.js").
                Include("~/Scripts/Yosemite/Yosemite.Menu.js").
                Include("~/Scripts/Yosemite/Yosemite.Link.js").
                Include("~/Scripts/Yosemite/Yosemite.Toggle.js").
                Include("~/Scripts/Yosemite/Yosemite.Submit.js").
                Include("~/Scripts/Yosemite/Yosemite.SearchBox.js").
                Include("~/Scripts/Yosemite/Yosemite.BackToTop.js").
                Include("~/Scripts/Yosemite/Yosemite.DateInput.js").
                Include("~/Scripts/Yosemite/Yosemite.MenuToggle.js").
                Include("~/Scripts/Yosemite/Yosemite.AddToBasket.js").
                Include("~/Scripts/Yosemite/Yosemite.BasketCount.js").
                Include("~/Scripts/Yosemite/Yosemite.SearchToggle.js").
                Include("~/Scripts/Yosemite/Yosemite.CenteredImage.js").
                Include("~/Scripts/Yosemite/Yosemite.ContextualPicker.js");

            // The slider script is also in the product-list bundle, so home pages and product
            // lists each get it from their own bundle.
            homeScripts.Include("~/Scripts/Yosemite/Yosemite.Slider.js");

            // The authentication script is also in the checkout bundle, so checkout pages do not
            // need this bundle for sign-in.
            accountScripts.Include("~/Scripts/Yosemite/Yosemite.Confirm.js").
                Include("~/Scripts/Yosemite/Yosemite.Newsletter.js").
                Include("~/Scripts/Yosemite/Yosemite.Authentication.js");

            // The same address script is also listed in the checkout bundle.
            addressScripts.Include("~/Scripts/Yosemite/Yosemite.Address.js");

            // Holds just one script, so order pages load only their own code beyond the common
            // bundle.
            ordersScripts.Include("~/Scripts/Yosemite/Yosemite.Orders.js");

            // Product-list pages get the slider, sorting and page-size scripts, plus the base
            // filter script and one script for each filter kind: list, price, string, boolean,
            // decimal, integer, date-time and drop-down list.
            productListScripts.Include("~/Scripts/Yosemite/Yosemite.Slider.js").
                Include("~/Scripts/Yosemite/Yosemite.Sorting.js").
                Include("~/Scripts/Yosemite/Yosemite.PageSize.js").
                Include("~/Scripts/Yosemite/Yosemite.ProductList.js").
                 Include("~/Scripts/Yosemite/Filters/Yosemite.Filters.js").
                 Include("~/Scripts/Yosemite/Filters/Yosemite.Filters.ListFilter.js").
                 Include("~/Scripts/Yosemite/Filters/Yosemite.Filters.PriceFilter.js").
                 Include("~/Scripts/Yosemite/Filters/Yosemite.Filters.StringFilter.js").
                 Include("~/Scripts/Yosemite/Filters/Yosemite.Filters.BooleanFilter.js").
                 Include("~/Scripts/Yosemite/Filters/Yosemite.Filters.DecimalFilter.js").
                 Include("~/Scripts/Yosemite/Filters/Yosemite.Filters.IntegerFilter.js").
                 Include("~/Scripts/Yosemite/Filters/Yosemite.Filters.DateTimeFilter.js").
                 Include("~/Scripts/Yosemite/Filters/Yosemite.Filters.DropdownListFilter.js");

            // The viewer and definition scripts are also in the basket bundle, so basket pages can
            // show product details without this bundle.
            productScripts.Include("~/Scripts/Yosemite/Yosemite.ProductViewer.js").
                Include("~/Scripts/Yosemite/Yosemite.LinkedProducts.js").
                Include("~/Scripts/Yosemite/Yosemite.ProductDefinition.js").
                Include("~/Scripts/Yosemite/Yosemite.ProductInformations.js");

            // jquery.popin.js sits directly in ~/Scripts, so the common bundle's non-recursive
            // IncludeDirectory on that folder already takes it. It is therefore in both bundles.
            basketScripts.Include("~/Scripts/jquery.popin.js").
                Include("~/Scripts/Yosemite/Yosemite.Basket.js").
                Include("~/Scripts/Yosemite/Yosemite.BasketRemove.js").
                Include("~/Scripts/Yosemite/Yosemite.BasketQuantity.js").
                Include("~/Scripts/Yosemite/Yosemite.EstimateShipping.js").
                Include("~/Scripts/Yosemite/Yosemite.ProductViewer.js").
                Include("~/Scripts/Yosemite/Yosemite.ProductDefinition.js");

            // Checkout takes the basket, address and authentication scripts shared with other
            // bundles, then adds every script from the Checkout subfolder by name.
            checkoutScripts.Include("~/Scripts/Yosemite/Yosemite.Basket.js").
                            Include("~/Scripts/Yosemite/Yosemite.Address.js").
                            Include("~/Scripts/Yosemite/Yosemite.Toggles.js").
                            Include("~/Scripts/Yosemite/Yosemite.CheckRow.js").
                            Include("~/Scripts/Yosemite/Yosemite.Authentication.js").
                            Include("~/Scripts/Yosemite/Checkout/Yosemite.Checkout.js").
                            Include("~/Scripts/Yosemite/Checkout/Yosemite.Checkout.Address.js").
                            Include("~/Scripts/Yosemite/Checkout/Yosemite.Checkout.Payments.js").
                            Include("~/Scripts/Yosemite/Checkout/Yosemite.Checkout.Shipping.js").
                            Include("~/Scripts/Yosemite/Checkout/Yosemite.Checkout.Addresses.js").
                            Include("~/Scripts/Yosemite/Checkout/Yosemite.Checkout.NewAccount.js").
                            Include("~/Scripts/Yosemite/Checkout/Yosemite.Checkout.RawAddress.js").
                            Include("~/Scripts/Yosemite/Checkout/Yosemite.Checkout.EditAccount.js").
                            Include("~/Scripts/Yosemite/Checkout/Yosemite.Checkout.Authentication.js");

            #endregion

            // Returns the bundles.
            return new[]{commonScripts, homeScripts, accountScripts, addressScripts, ordersScripts, productListScripts, productScripts, basketScripts, checkoutScripts };
        }
    }
}
