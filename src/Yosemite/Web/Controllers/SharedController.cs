/*
 * Renders child-action partials used across the site: branding, the category menu, script
 * initialization, an empty-content placeholder and reinsurance blocks. Menu finds the current
 * catalog's online category coded root that has no parent. It builds the subtree by mutual
 * recursion: GetCategories picks and orders a parent's children, and GetCategory builds one node
 * and goes deeper while the depth stays below MaxCategoriesDepth. Top-level nodes are
 * RootCategoryViewModel instances. After the tree is built, each gets a featured product drawn
 * from the root-categories product list. The catalog-based actions read the current catalog from
 * the user context's CatalogId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Melreza.WebStore.Client;
using Melreza.WebStore.Yosemite.Web.Models.Shared;
using Melreza.WebStore.Yosemite.Web.Runtime.Configuration;
using Melreza.WebStore.Yosemite.Web.Runtime.Extensions;
using Melreza.WebStore.Yosemite.Web.Runtime.Managers;
using Melreza.WebStore.Yosemite.Web.Runtime.Notifier;
using Melreza.WebStore.Yosemite.Web.Runtime.Web.Mvc;

namespace Melreza.WebStore.Yosemite.Web.Controllers
{
    /// <summary>
    /// Represents the controller for the shared parts of the site.
    /// </summary>
    public class SharedController : BaseController
    {
        private readonly ICatalogManager _catalogManager;
        private readonly IUserContextManager _userContextManager;
        private readonly YosemiteConfiguration _yosemiteConfiguration;

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="yosemiteConfiguration">The configuration.</param>
        /// <param name="userContextManager"> The user context manager.</param>
        /// <param name="notifier">The notifier.</param>
        /// <param name="catalogManager">The catalog manager.</param>
        public SharedController(YosemiteConfiguration yosemiteConfiguration, IUserContextManager userContextManager, INotifier notifier, ICatalogManager catalogManager)
            : base(userContextManager, notifier, yosemiteConfiguration)
        {
            _catalogManager = catalogManager;
            _userContextManager = userContextManager;
            _yosemiteConfiguration = yosemiteConfiguration;
        }

        /// <summary>
        /// Builds one menu node and uses the code as its name when the name is empty. The
        /// pre-increment counts this node's level. With MaxCategoriesDepth 2, a root child (depth 0
        /// to 1) gets children, but those children (1 to 2) do not, so the menu shows two levels.
        /// With a limit of 1 or less, no node gets ChildCategories. The limit also ends the
        /// recursion if the hierarchy loops back on itself.
        /// </summary>
        private T GetCategory<T>(Melreza.WebStore.Client.Catalog catalog, Category category, IEnumerable<Category> categories, int depth) where T : MenuViewModel.CategoryViewModel, new()
        {
            var categoryModel = new T
                                {
                                    Code = category.Code,
                                    CatalogCode = catalog.Code,
                                    CategoryId = category.CategoryId,
                                    Name = !string.IsNullOrEmpty(category.Name) ? category.Name : category.Code
                                };

            if (++depth < _yosemiteConfiguration.MaxCategoriesDepth)
            {
                // Deeper levels always use the base CategoryViewModel; only the first level uses
                // T.
                categoryModel.ChildCategories = GetCategories<MenuViewModel.CategoryViewModel>(catalog, category, categories, depth);
            }

            return categoryModel;
        }

        /// <summary>
        /// Selects the categories from the given list that name parentCategory as a parent, ordered
        /// by that hierarchy entry's Order. A category with several parents appears under each one.
        /// ToList builds the whole subtree eagerly, before the view reads it.
        /// </summary>
        private IEnumerable<T> GetCategories<T>(Melreza.WebStore.Client.Catalog catalog, Category parentCategory, IEnumerable<Category> categories, int depth)
            where T : MenuViewModel.CategoryViewModel, new()
        {
            return (from c in categories
                    let pch = c.ParentCategoryHierarchies.FirstOrDefault(h => h.ParentCategoryId == parentCategory.CategoryId)
                    where pch != null
                    orderby pch.Order
                    select GetCategory<T>(catalog, c, categories, depth)).ToList();
        }

        /// <summary>
        /// Returns null when the product has no reference product, which leaves the root category
        /// without a product. The name and brand use the same fallbacks as the home page products:
        /// reference name, then base name, then SKU.
        /// </summary>
        private MenuViewModel.RootCategoryViewModel.ProductViewModel CreateRootCategoryProduct(BaseProduct baseProduct)
        {
            ReferenceProduct product = baseProduct.GetReferenceProduct();
            if (product != null)
            {
                Brand brand = product.Brand ?? baseProduct.Brand;
                string productName = string.IsNullOrEmpty(product.Name) ?
                    string.IsNullOrEmpty(baseProduct.Name) ? product.SKU : baseProduct.Name : product.Name;

                return new MenuViewModel.RootCategoryViewModel.ProductViewModel
                       {
                           Name = productName,
                           SKU = product.SKU,
                           BrandCode = brand == null ? null : brand.Code,
                           Image = new ImageViewModel(product.GetImage(), productName),
                           Price = new PriceViewModel(product.PriceWithLowerQuantity, _userContextManager.DisplayTax)
                       };
            }

            return null;
        }

        /// <summary>
        /// Must run after RootCategories is set. Each root category gets the first product in the
        /// list whose categories include that root's CategoryId; when none matches, Product is left
        /// unset.
        /// </summary>
        private void SetRootCategoryProducts(MenuViewModel model)
        {
            IEnumerable<BaseProduct> rootCategoriesProducts = _catalogManager.GetRootCategoriesProducts();
            foreach (MenuViewModel.RootCategoryViewModel rootCategoryModel in model.RootCategories)
            {
                BaseProduct baseProduct = rootCategoriesProducts.FirstOrDefault(
                    p => p.ProductCategories.Any(
                        pc => pc.CategoryId == rootCategoryModel.CategoryId));

                if (baseProduct != null)
                {
                    rootCategoryModel.Product = CreateRootCategoryProduct(baseProduct);
                }
            }
        }

        /// <summary>
        /// Displays the branding view.
        /// </summary>
        /// <returns>The branding view.</returns>
        [ChildActionOnly]
        public ActionResult Branding()
        {
            // CatalogCode is empty when the current catalog equals the default one by ==, so
            // branding links leave the code out, matching the redirect in HomeController.Index.
            Melreza.WebStore.Client.Catalog storeCatalog = _catalogManager.GetDefaultCatalog();
            Melreza.WebStore.Client.Catalog catalog = _catalogManager.GetCatalogs().FirstOrDefault(c => c.CatalogId == _userContextManager.CatalogId);
            var viewModel = new BrandingViewModel
                            {
                                CatalogCode = storeCatalog == catalog ? string.Empty : catalog.Code
                            };

            return PartialView(viewModel);
        }

        /// <summary>
        /// Displays the menu view.
        /// </summary>
        /// <returns>The menu view.</returns>
        [ChildActionOnly]
        public ActionResult Menu()
        {
            var viewModel = new MenuViewModel();
            IEnumerable<Melreza.WebStore.Client.Catalog> catalogs = _catalogManager.GetCatalogs();
            Melreza.WebStore.Client.Catalog currentCatalog = catalogs.FirstOrDefault(c => c.CatalogId == _userContextManager.CatalogId);

            if (currentCatalog != null)
            {
                // Offline categories are dropped before the tree is built, so they are absent, and
                // so is any child that is reachable only through them.
                IEnumerable<Category> categories = currentCatalog.Categories.Where(c => c.IsOnline).ToList();

                // The root must be coded root (case-insensitive) and have no parent. Without one,
                // RootCategories stays as the new view model left it, and no products are
                // assigned.
                Category rootCategory = categories.FirstOrDefault(c => "root".Equals(c.Code, StringComparison.OrdinalIgnoreCase) && !c.ParentCategoryHierarchies.Any());
                if (rootCategory != null)
                {
                    viewModel.RootCategories = GetCategories<MenuViewModel.RootCategoryViewModel>(currentCatalog, rootCategory, categories, 0);
                    SetRootCategoryProducts(viewModel);
                }
            }

            // HasCatalogs is true only when more than one catalog exists. It is set even when the
            // current catalog is not found.
            viewModel.HasCatalogs = catalogs.Count() > 1;

            return PartialView(viewModel);
        }

        [ChildActionOnly]
        public ActionResult Initialization()
        {
            // Debug reflects whether ASP.NET debugging is enabled for the application, which is
            // the compilation debug setting.
            var viewModel = new InitializationViewModel
                            {
                                Debug = HttpContext.IsDebuggingEnabled
                            };

            return PartialView(viewModel);
        }

        /// <summary>
        /// Displays the no content items view.
        /// </summary>
        /// <param name="contentItem">Content item name.</param>
        /// <returns>The no content items view.</returns>
        [ChildActionOnly]
        public ActionResult NoContentItems(string contentItem)
        {
            ActionResult actionResult;
            const string ViewName = "NoContentItems";
            // NoContentItemsUrlPattern is a composite format string: its {0} receives the
            // URL-encoded content item name, and a pattern without {0} ignores that name.
            var model = new NoContentItemsViewModel
                         {
                             Url = string.Format(_yosemiteConfiguration.NoContentItemsUrlPattern, Url.Encode(contentItem))
                         };

            // Renders the same view as a partial inside a parent action and as a full view
            // otherwise.
            if (ControllerContext.IsChildAction)
            {
                actionResult = PartialView(ViewName, model);
            }
            else
            {
                actionResult = View(ViewName, model);
            }

            return actionResult;
        }

        /// <summary>
        /// Displays the Reinsurance Blocks view.
        /// </summary>
        /// <returns>The Reinsurance Blocks view.</returns>
        [ChildActionOnly]
        public ActionResult ReinsuranceBlocks()
        {
            bool noContentItems;

            var viewModel = new ReinsuranceBlockViewModel();
            // The out flag is set by GetReinsuranceBlocks. Each block's title also serves as its
            // image text.
            viewModel.ReinsuranceBlocks = _catalogManager
                .GetReinsuranceBlocks(out noContentItems)
                .Select(ri => new ReinsuranceBlockViewModel.ReinsuranceBlock
                {
                    Title = ri.Title,
                    Content = ri.Content,
                    Image = new ImageViewModel(ri.Image, ri.Title)
                })
                .ToList();
            viewModel.NoContentItems = noContentItems;

            return PartialView(viewModel);
        }

    }
}
