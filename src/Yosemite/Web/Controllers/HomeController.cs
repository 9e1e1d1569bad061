/*
 * Serves the storefront home page. Index can switch the shopper's catalog from a catalog code in
 * the route, and it sends a request for the default catalog's code to the URL without a code. It
 * then puts home products, banners and category SEO into one view model. Products are shaped with
 * the current catalog code, the display-tax setting and a name fallback, and banners also report
 * whether the content source had no items. GetProducts reads the user's CatalogId, so any catalog
 * switch in Index must happen before the view model is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Melreza.WebStore.Client;
using Melreza.WebStore.Yosemite.Web.Models.Home;
using Melreza.WebStore.Yosemite.Web.Models.Shared;
using Melreza.WebStore.Yosemite.Web.Runtime.Configuration;
using Melreza.WebStore.Yosemite.Web.Runtime.Extensions;
using Melreza.WebStore.Yosemite.Web.Runtime.Managers;
using Melreza.WebStore.Yosemite.Web.Runtime.Notifier;
using Melreza.WebStore.Yosemite.Web.Runtime.Web.Mvc;

namespace Melreza.WebStore.Yosemite.Web.Controllers
{
    /// <summary>
    /// Represents the controller for the home pages.
    /// </summary>
    public class HomeController : BaseController
    {
        private readonly ISEOManager _seoManager;
        private readonly ICatalogManager _catalogManager;
        private readonly IUserContextManager _userContextManager;
        private readonly YosemiteConfiguration _yosemiteConfiguration;

        /// <summary>
        /// Initializes a new instance of the <see cref="HomeController" /> class.
        /// </summary>
        /// <param name="yosemiteConfiguration">The configuration.</param>
        /// <param name="userContextManager">The user context manager.</param>
        /// <param name="notifier">The notifier.</param>
        /// <param name="catalogManager">The catalog manager.</param>
        /// <param name="seoManager">The SEO manager.</param>
        public HomeController(YosemiteConfiguration yosemiteConfiguration, IUserContextManager userContextManager, INotifier notifier, ICatalogManager catalogManager, ISEOManager seoManager)
            : base(userContextManager, notifier, yosemiteConfiguration)
        {
            _seoManager = seoManager;
            _catalogManager = catalogManager;
            _userContextManager = userContextManager;
            _yosemiteConfiguration = yosemiteConfiguration;
        }

        /// <summary>
        /// Projects the home banners to view models. The out flag is filled by GetHomeBanners when
        /// it is called, and ToList runs the projection before the action returns. A null New_Tab
        /// counts as false, so the link opens in the same tab.
        /// </summary>
        private IEnumerable<BannerViewModel> GetBanners(out bool noContentItems)
        {
            return _catalogManager.GetHomeBanners(out noContentItems)
                .Select(b => new BannerViewModel
                {
                    Url = b.Url,
                    Content = b.Content,
                    NewTab = b.New_Tab.HasValue && b.New_Tab.Value,
                    Image = new ImageViewModel(b.Image, b.Code)
                })
                .ToList();
        }

        /// <summary>
        /// Returns an empty sequence when the user's CatalogId matches no catalog, so the page
        /// still renders, only without products.
        /// </summary>
        private IEnumerable<IndexViewModel.ProductViewModel> GetProducts()
        {
            Melreza.WebStore.Client.Catalog catalog = _catalogManager.GetCatalogs().FirstOrDefault(c => c.CatalogId == _userContextManager.CatalogId);
            if (catalog != null)
            {
                // As in the menu, a product without a reference product (a variable product with no
                // default variant) is not shown.
                return _catalogManager.GetHomeProducts()
                    .Where(p => p.GetReferenceProduct() != null)
                    .Select(p =>
                {
                    ReferenceProduct product = p.GetReferenceProduct();
                    // The brand falls back from the reference product's brand to the base
                    // product's brand; with neither, BrandCode is null.
                    Brand brand = product.Brand ?? p.Brand;
                    // The name falls back from the reference product's name to the base product's
                    // name to the SKU. For example, an empty reference name and a base name "Lamp"
                    // give "Lamp", and if both are empty the result is the SKU.
                    var productName = string.IsNullOrEmpty(product.Name) ?
                        string.IsNullOrEmpty(p.Name) ? product.SKU : p.Name : product.Name;

                    return new IndexViewModel.ProductViewModel
                    {
                        Name = productName,
                        SKU = product.SKU,
                        CatalogCode = catalog.Code,
                        BrandCode = brand == null ? null : brand.Code,
                        Image = new ImageViewModel(product.GetImage(), productName),
                        Price = new PriceViewModel(product.PriceWithLowerQuantity, _userContextManager.DisplayTax)
                    };
                }).ToList();
            }

            return Enumerable.Empty<IndexViewModel.ProductViewModel>();
        }

        /// <summary>
        /// Index action for displaying the home page.
        /// </summary>
        /// <param name="catalogCode">The code of the catalog.</param>
        /// <returns>The index view.</returns>
        [HttpGet]
        public ActionResult Index(string catalogCode)
        {
            // Puts the NetName of the available culture whose LCID equals the user's CultureId
            // into the route values, or null when none matches. URLs generated later in this
            // request then reuse it as an ambient value.
            Request.RequestContext.RouteData.Values["culture"] = _userContextManager.StoreContext.AvailableCultures.Where(ac => ac.LCID == _userContextManager.CultureId).Select(ac => ac.NetName).FirstOrDefault();

            if (!string.IsNullOrEmpty(catalogCode))
            {
                Melreza.WebStore.Client.Catalog storeCatalog = _catalogManager.GetDefaultCatalog();
                IEnumerable<Melreza.WebStore.Client.Catalog> catalogs = _catalogManager.GetCatalogs();
                // Matches the code case-insensitively. An unknown code leaves the current catalog
                // unchanged and still renders the page.
                Melreza.WebStore.Client.Catalog catalog = catalogs.FirstOrDefault(c => c.Code.Equals(catalogCode, StringComparison.OrdinalIgnoreCase));
                if (catalog != null)
                {
                    if (catalog.CatalogId != _userContextManager.CatalogId)
                    {
                        _userContextManager.SetCatalogId(catalog.CatalogId);
                    }
                }

                // This check runs after the catalog switch, so asking for the default catalog by
                // code still selects it before redirecting to the URL with an empty catalogCode.
                // Branding in SharedController likewise emits an empty code for the default
                // catalog.
                if (storeCatalog.Code.Equals(catalogCode, StringComparison.OrdinalIgnoreCase))
                {
                    return RedirectToAction("Index", "Home", new { catalogCode = string.Empty });
                }
            }

            bool noContentItems;
            // Built after any catalog switch above, so GetProducts sees the newly selected
            // CatalogId.
            var viewModel = new IndexViewModel
                            {
                                Products = GetProducts(),
                                Banners = GetBanners(out noContentItems),
                                CategorySEO = _seoManager.GetCategorySEO(_userContextManager.CatalogId, _yosemiteConfiguration.HomeCategory)
                            };
            // Set after the initializer, once GetBanners has assigned the flag through its out
            // parameter.
            viewModel.NoContentItems = noContentItems;

            return View(viewModel);
        }
    }
}
