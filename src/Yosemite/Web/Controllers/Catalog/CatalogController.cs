/*
 * Serves the storefront's product list pages (all catalogs, one brand, one catalog, one category)
 * and the product page with its child views for the product definition, cross-sell and up-sell
 * lists. Each list action first narrows the shared product list manager with a primary filter and
 * drops the filters and sort options that this filter already fixes, then calls BuildList, then
 * hands the result to BuildModel, whose overloads all end in the eight-argument one that adds
 * availability, catalog codes and paging choices. List pages set a "__"-separated ProductPath such
 * as "Category__A__B" or "Brand__B1" for product links, and GetAncestors, called by Product, turns
 * that string back into a breadcrumb. The Catalog action writes the chosen catalog into the user
 * context before it lists anything, and Brand reads that context to scope its list.
 */
using Melreza.WebStore.Client;
using Melreza.WebStore.Services.Contract.Data.Store;
using Melreza.WebStore.Yosemite.Web.Models.Catalog;
using Melreza.WebStore.Yosemite.Web.Models.Shared;
using Melreza.WebStore.Yosemite.Web.Runtime.Cache;
using Melreza.WebStore.Yosemite.Web.Runtime.Configuration;
using Melreza.WebStore.Yosemite.Web.Runtime.Extensions;
using Melreza.WebStore.Yosemite.Web.Runtime.Managers;
using Melreza.WebStore.Yosemite.Web.Runtime.Notifier;
using Melreza.WebStore.Yosemite.Web.Runtime.Web.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Web.Mvc;
using System.Web.SessionState;
using CatalogResources = Melreza.WebStore.Yosemite.Web.Resources.Controllers.CatalogController;

namespace Melreza.WebStore.Yosemite.Web.Controllers.Catalog
{
    /// <summary>
    /// Handles product lists and product details.
    /// </summary>
    public partial class CatalogController : BaseController
    {
        #region Attributes

        /// <summary>
        /// Notification manager.
        /// </summary>
        private readonly INotifier _notifier;

        /// <summary>
        /// SEO manager.
        /// </summary>
        private readonly ISEOManager _seoManager;

        /// <summary>
        /// Catalog manager.
        /// </summary>
        private readonly ICatalogManager _catalogManager;

        /// <summary>
        /// Inventory manager.
        /// </summary>
        private readonly IInventoryManager _inventoryManager;

        /// <summary>
        /// Produuct list manager.
        /// </summary>
        private readonly IProductListManager _productListManager;

        /// <summary>
        /// User context manager.
        /// </summary>
        private readonly IUserContextManager _userContextManager;

        /// <summary>
        /// Yosemite configuration.
        /// </summary>
        private readonly YosemiteConfiguration _yosemiteConfiguration;

        #endregion

        #region Actions

        /// <summary>
        /// Display a product list from all catalogs..
        /// </summary>
        [HttpGet]
        public ActionResult All(string sortExpression, string sortDirection, int? page, int? pageSize, string filters)
        {
            // BuildList fills these two out values: the filters parsed from the serialized filters
            // string, and the sort options to offer, keyed by code. No primary filter is set and
            // nothing is removed here, so BuildList runs with the manager's configuration as it
            // stands.
            IEnumerable<object> deserializedFilters;
            Dictionary<string, string> productListSortExpressions;
            ProductListManager.ProductList productList = _productListManager.BuildList(sortExpression, sortDirection, page, pageSize, filters, out deserializedFilters, out productListSortExpressions);

            // The four-argument overload is used with "All" as the product path, so path and
            // subPath are empty and there is no breadcrumb. GetAncestors matches "all" as a first
            // part without regard to case, so product links from this page get the all-products
            // breadcrumb.
            ProductListViewModel model = BuildModel<ProductListViewModel>(productList, deserializedFilters, productListSortExpressions, "All", filters);

            return View(model);
        }

        /// <summary>
        /// Display a brand product list from all catalogs.
        /// </summary>
        [HttpGet]
        public ActionResult Brand(string brandCode, string sortExpression, string sortDirection, int? page, int? pageSize, string filters)
        {
            // Resolves the code of the catalog currently held in the user context, for use in the
            // filter key only. If no catalog matches, FirstOrDefault gives null, and the
            // interpolated key then has an empty part before the bar.
            string catalogCode = _catalogManager.GetCatalogs().Where(c => c.CatalogId == _userContextManager.CatalogId).Select(c => c.Code).FirstOrDefault();

            // The primary filter keeps products of the user's current catalog whose own brand
            // matches, or, for a variant, whose variable product's brand matches. The key pairs
            // the catalog and the brand, so catalog "C1" and brand "B1" give "catalog-brand" with
            // value "C1|B1".
            _productListManager.SetPrimaryFilter(rp => rp.CatalogId == _userContextManager.CatalogId && (rp.Brand.Code == brandCode || (rp as VariantProduct).VariableProduct.Brand.Code == brandCode), new ValueKey("catalog-brand", $"{catalogCode}|{brandCode}"));
            // Brand and catalog are both fixed by the primary filter, so their user filters and
            // sort options are taken out. These removals must happen before BuildList, or the list
            // would still offer them.
            _productListManager.RemoveFilter("brand");
            _productListManager.RemoveFilter("catalog");
            _productListManager.RemoveSortExpression("brand");
            _productListManager.RemoveSortExpression("catalog");

            IEnumerable<object> deserializedFilters;
            Dictionary<string, string> productListSortExpressions;
            ProductListManager.ProductList productList = _productListManager.BuildList(sortExpression, sortDirection, page, pageSize, filters, out deserializedFilters, out productListSortExpressions);

            // The product path becomes "Brand__" plus the code, e.g. "Brand__B1". GetAncestors
            // splits that on "__", sees "brand" first and builds a single crumb named "B1" that
            // links back to this action.
            BrandViewModel model = BuildModel<BrandViewModel>(productList, deserializedFilters, productListSortExpressions, $"Brand__{brandCode}", filters);
            // The brand code is set after BuildModel because the generic builder only fills the
            // members that all product list models share.
            model.Code = brandCode;
            // SEO data for the page is looked up by brand code alone, not by catalog.
            model.CategorySEO = _seoManager.GetBrandSEO(brandCode);

            return View(model);
        }

        /// <summary>
        /// Display a catalog product list.
        /// </summary>
        [HttpGet]
        public ActionResult Catalog(string catalogCode, string sortExpression, string sortDirection, int? page, int? pageSize, string filters)
        {
            // Looks up the catalog by code, ignoring case. An unknown code sends the user home
            // with an error notification instead of showing an empty list.
            Melreza.WebStore.Client.Catalog catalog = _catalogManager.GetCatalogs().FirstOrDefault(c => string.Equals(c.Code, catalogCode, StringComparison.OrdinalIgnoreCase));
            if (catalog == null)
            {
                _notifier.Notify(NotificationType.Error, CatalogResources.CatalogNotFoundErrorMessage);
                return RedirectToAction("Index", "Home");
            }

            // The user context must hold this catalog before the list is built. If it holds none
            // or another one, the catalog is stored and the browser is sent back to this same
            // action with every query value, so sort, page, page size and filters survive; the
            // second request passes this check.
            if (!_userContextManager.CatalogId.HasValue || _userContextManager.CatalogId != catalog.CatalogId)
            {
                _userContextManager.SetCatalogId(catalog.CatalogId);
                return RedirectToAction("Catalog", new { controller = "Catalog", catalogCode, sortExpression, sortDirection, page, pageSize, filters });
            }

            // The primary filter matches products by the catalog code from the route, keyed as
            // "catalog" with that code. Only the catalog filter and sort option are removed, so
            // brand filtering and sorting stay available inside a catalog.
            _productListManager.SetPrimaryFilter(rp => rp.Catalog.Code == catalogCode, new ValueKey("catalog", catalogCode));
            _productListManager.RemoveFilter("catalog");
            _productListManager.RemoveSortExpression("catalog");

            IEnumerable<object> deserializedFilters;
            Dictionary<string, string> productListSortExpressions;
            ProductListManager.ProductList productList = _productListManager.BuildList(sortExpression, sortDirection, page, pageSize, filters, out deserializedFilters, out productListSortExpressions);

            // This call binds to the four-argument overload, so filters goes to serializedFilters
            // and the product path starts empty; it is set on the model just below.
            CatalogViewModel model = BuildModel<CatalogViewModel>(productList, deserializedFilters, productListSortExpressions, filters);
            model.CatalogCode = catalogCode;
            model.CategorySEO = _seoManager.GetCatalogSEO(catalog);
            // GetAncestors reads "Catalog__C1" as a "catalog" path, looks up the catalog name for
            // "C1" and falls back to the code when the name is empty.
            model.ProductPath = $"Catalog__{catalogCode}";
            // Catalogs without a name show their code.
            model.Name = string.IsNullOrEmpty(catalog.Name) ? catalog.Code : catalog.Name;

            return View(model);
        }

        /// <summary>
        /// Display a category product list.
        /// </summary>
        [HttpGet]
        public ActionResult Category(string catalogCode, string path, string categoryCode, string sortExpression, string sortDirection, int? page, int? pageSize, string filters)
        {
            // Same catalog lookup as in Catalog, but this action does not switch the user
            // context's catalog.
            Melreza.WebStore.Client.Catalog catalog = _catalogManager.GetCatalogs().FirstOrDefault(c => string.Equals(c.Code, catalogCode, StringComparison.OrdinalIgnoreCase));
            if (catalog == null)
            {
                _notifier.Notify(NotificationType.Error, CatalogResources.CatalogNotFoundErrorMessage);
                return RedirectToAction("Index", "Home");
            }

            // The category must belong to the catalog just found; matching is by code, ignoring
            // case. A miss sends the user home with its own error message.
            Category category = catalog.Categories.FirstOrDefault(c => string.Equals(c.Code, categoryCode, StringComparison.OrdinalIgnoreCase));
            if (category == null)
            {
                _notifier.Notify(NotificationType.Error, CatalogResources.CategoryNotFoundErrorMessage);
                return RedirectToAction("Index", "Home");
            }
            // The primary filter keeps products of this catalog that are linked to the category
            // directly or, for a variant, through its variable product. The key is "category" with
            // the category code.
            _productListManager.SetPrimaryFilter(rp => rp.Catalog.Code == catalogCode && (rp.ProductCategories.Any(pc => pc.Category.Code == categoryCode) || (rp as VariantProduct).VariableProduct.ProductCategories.Any(pc => pc.Category.Code == categoryCode)), new ValueKey("category", categoryCode));
            // A "category" sort option is inserted at the head of the sort list; its value is the
            // product's Order within this category, read from the variable product's category link
            // when the product is a variant. It has to be in place before BuildList so it can be
            // chosen.
            _productListManager.SortExpressions.Insert(0, new ProductListManager.SortExpression<int>
            {
                Code = "category",
                Name = CatalogResources.SortExpressionCategory,
                Expression = rp => (rp is VariantProduct ? (rp as VariantProduct).VariableProduct.ProductCategories.FirstOrDefault(pc => pc.CategoryId == category.CategoryId).Order : rp.ProductCategories.FirstOrDefault(pc => pc.CategoryId == category.CategoryId).Order)
            });
            // Only the catalog filter and sort option are removed; brand stays available inside a
            // category.
            _productListManager.RemoveFilter("catalog");
            _productListManager.RemoveSortExpression("catalog");

            // Default product path is the category code alone; it is only extended when path is a
            // category trail.
            string productPath = category.Code;

            // The breadcrumb is built below from path; the current category is not part of it.
            List<AncestorViewModel> ancestors = new List<AncestorViewModel>();

            IEnumerable<object> deserializedFilters;
            Dictionary<string, string> productListSortExpressions;
            ProductListManager.ProductList productList = _productListManager.BuildList(sortExpression, sortDirection, page, pageSize, filters, out deserializedFilters, out productListSortExpressions);

            // Without a path the breadcrumb is just the catalog, linked with its name (or code)
            // normalized for the URL.
            if (string.IsNullOrEmpty(path))
            {
                ancestors.Add(new AncestorViewModel
                {
                    Name = string.IsNullOrEmpty(catalog.Name) ? catalog.Code : catalog.Name,
                    Url = Url.Action("Catalog", new { controller = "Catalog", name = string.IsNullOrEmpty(catalog.Name) ? catalog.Code.ToNormalizedString() : catalog.Name.ToNormalizedString(), catalogCode = catalog.Code })
                });
            }
            else
            {
                // Splitting on "__" and dropping empty entries turns "search__red__name__asc" into
                // four parts: "search", "red", "name", "asc".
                string[] parts = path.Split(new[] { "__" }, StringSplitOptions.RemoveEmptyEntries);
                // A path counts as a search trail only when it starts with "search__" in any case
                // and splits into exactly four parts; anything else is treated as a trail of
                // category codes.
                if (path.StartsWith("search__", StringComparison.OrdinalIgnoreCase) && parts.Length == 4)
                {
                    // The first search crumb has no URL, so it shows as plain text.
                    ancestors.Add(new AncestorViewModel
                    {
                        Name = CatalogResources.SearchAncestorName
                    });
                    // The second crumb shows the search expression and links back to the search
                    // page with the saved sort expression and direction, e.g. searchExpression
                    // "red", sortExpression "name", sortDirection "asc".
                    ancestors.Add(new AncestorViewModel
                    {
                        Name = parts[1],
                        Url = Url.Action("Search", new
                        {
                            controller = "Search",
                            searchExpression = parts[1],
                            sortExpression = parts[2],
                            sortDirection = parts[3]
                        })
                    });
                }
                else
                {
                    // Holds the codes of the categories already added, so each category crumb
                    // links with the trail that leads to it. For path "A__B", crumb A links with
                    // an empty path and crumb B with path "A".
                    List<string> ancestorCodes = new List<string>();
                    // Category trails always start with the catalog crumb.
                    ancestors.Add(new AncestorViewModel
                    {
                        Name = string.IsNullOrEmpty(catalog.Name) ? catalog.Code : catalog.Name,
                        Url = Url.Action("Catalog", new { controller = "Catalog", name = string.IsNullOrEmpty(catalog.Name) ? catalog.Code.ToNormalizedString() : catalog.Name.ToNormalizedString(), catalogCode = catalog.Code })
                    });
                    // Each part is matched to a category of this catalog by code, ignoring case;
                    // parts that match none add no crumb and are not added to the trail.
                    foreach (string part in parts)
                    {
                        Category c = catalog.Categories.FirstOrDefault(cat => cat.Code.Equals(part, StringComparison.OrdinalIgnoreCase));
                        if (c != null)
                        {
                            string name = string.IsNullOrEmpty(c.Name) ? c.Code : c.Name;
                            ancestors.Add(new AncestorViewModel
                            {
                                Name = name,
                                Url = Url.Action("Category", new { controller = "Catalog", catalogCode = catalog.Code, categoryCode = c.Code, name = name.ToNormalizedString(), path = ancestorCodes.Any() ? string.Join("__", ancestorCodes) : string.Empty })
                            });
                            // The code is added after the crumb is made, so a crumb's own path
                            // never includes itself.
                            ancestorCodes.Add(c.Code);
                        }
                    }

                    // For a category trail the product path is the trail plus this category, e.g.
                    // path "A__B" and category "C" give "A__B__C". In the search branch it stays
                    // the category code alone.
                    productPath = string.Join("__", new[] { path, category.Code });
                }
            }

            // The prefix makes the value readable by GetAncestors: "Category__A__B__C" splits into
            // "Category" and then "A", "B", "C", which become the catalog crumb followed by one
            // crumb per category.
            string cacheKey = $"Category__{productPath}";

            // Arguments go in this order: path is the trail received, subPath is productPath
            // ("A__B__C"), and the model's ProductPath is the prefixed value
            // ("Category__A__B__C").
            CategoryViewModel model = BuildModel<CategoryViewModel>(productList, deserializedFilters, productListSortExpressions, path, productPath, cacheKey, ancestors, filters);
            model.CatalogCode = catalog.Code;
            model.CategoryCode = category.Code;
            // The short description comes straight from the category, with no fallback.
            model.ShortDescription = category.ShortDescription;
            // A category without a name shows its code.
            model.Name = string.IsNullOrEmpty(category.Name) ? category.Code : category.Name;

            // Child categories are the online ones with a hierarchy entry whose parent is this
            // category, ordered by that entry's Order. First cannot fail because the Where already
            // requires such an entry. ToList keeps the query from running twice, as it is read for
            // counts and for models.
            IEnumerable<Category> childCategories = catalog.Categories.Where(c => c.ParentCategoryHierarchies.Any(pch => pch.ParentCategoryId == category.CategoryId) && c.IsOnline).OrderBy(c => c.ParentCategoryHierarchies.First(pch => pch.ParentCategoryId == category.CategoryId).Order).ToList();
            // Product counts for all child categories are fetched in one call by their
            // identifiers.
            model.CategoryProductsCounts = _catalogManager.GetCategoryProductsCounts(childCategories.Select(cc => cc.CategoryId).ToArray());
            model.ChildCategories = childCategories.Select(c => new CategoryViewModel.ChildCategoryViewModel
            {
                Code = c.Code,
                Name = string.IsNullOrEmpty(c.Name) ? c.Code : c.Name
            }).ToList();

            // Category SEO is looked up by catalog identifier and category code.
            model.CategorySEO = _seoManager.GetCategorySEO(catalog.CatalogId, category.Code);

            // GetCategoryBanners also reports through the out value whether the category has no
            // content items. A banner whose New_Tab is null opens in the same tab, and each image
            // uses the category name as its alternate text.
            model.Banners = _catalogManager.GetCategoryBanners(category.CategoryId, out bool noContentItems).Select(cb => new BannerViewModel
            {
                Url = cb.Url,
                Content = cb.Content,
                NewTab = cb.New_Tab.HasValue ? cb.New_Tab.Value : false,
                Image = new ImageViewModel(cb.Image, model.Name)
            }).ToList();
            // The flag is set after the banner list is built, since the out value is only known
            // once GetCategoryBanners has returned.
            model.NoContentItems = noContentItems;

            return View(model);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Build model.
        /// </summary>
        /// <typeparam name="TViewModel"> Type of view model.</typeparam>
        /// <param name="productList"> Represent a product list.</param>
        /// <param name="filters"> List of filters.</param>
        /// <param name="sortExpressions"> Dictionnary of sort expressions.</param>
        /// <param name="serializedFilters"> Serilized list of filters.</param>
        /// <returns> View model.</returns>
        private TViewModel BuildModel<TViewModel>(ProductListManager.ProductList productList, IEnumerable<object> filters, Dictionary<string, string> sortExpressions, string serializedFilters) where TViewModel : ProductListViewModel, new()
        {
            // Delegates with empty path, subPath and productPath and no breadcrumb; used by All
            // (through the five-argument form) and by Catalog, which sets ProductPath afterwards.
            return BuildModel<TViewModel>(productList, filters, sortExpressions, string.Empty, string.Empty, string.Empty, null, serializedFilters);
        }

        /// <summary>
        /// Build model.
        /// </summary>
        /// <typeparam name="TViewModel"> Type of view model.</typeparam>
        /// <param name="productList"> Represent a product list.</param>
        /// <param name="filters"> List of filters.</param>
        /// <param name="sortExpressions"> Dictionnary of sort expressions.</param>
        /// <param name="productPath"> Path producte.</param>
        /// <param name="serializedFilters"> Serilized list of filters.</param>
        /// <returns> View model.</returns>
        private TViewModel BuildModel<TViewModel>(ProductListManager.ProductList productList, IEnumerable<object> filters, Dictionary<string, string> sortExpressions, string productPath, string serializedFilters) where TViewModel : ProductListViewModel, new()
        {
            // Delegates with only the product path set; path and subPath stay empty and the
            // breadcrumb stays null.
            return BuildModel<TViewModel>(productList, filters, sortExpressions, string.Empty, string.Empty, productPath, null, serializedFilters);
        }

        /// <summary>
        /// Build model.
        /// </summary>
        /// <typeparam name="TViewModel"> Type of view model.</typeparam>
        /// <param name="productList"> Represent a product list.</param>
        /// <param name="filters"> List of filters.</param>
        /// <param name="sortExpressions"> Dictionnary of sort expressions.</param>
        /// <param name="path"> Path of the list (codes of the ancestor categories).</param>
        /// <param name="subPath"> Path of the lists below this one (the path and this category).</param>
        /// <param name="productPath"> Path given to the product links, read back by GetAncestors.</param>
        /// <param name="ancestors"> Breadcrumb.</param>
        /// <param name="serializedFilters"> Serilized list of filters.</param>
        /// <returns> View model.</returns>
        private TViewModel BuildModel<TViewModel>(ProductListManager.ProductList productList, IEnumerable<object> filters, Dictionary<string, string> sortExpressions, string path, string subPath, string productPath, IEnumerable<AncestorViewModel> ancestors, string serializedFilters) where TViewModel : ProductListViewModel, new()
        {
            // Availability is fetched in one call for the products the list returned. Products
            // missing from this dictionary are shown as unavailable by GetProductModels.
            Dictionary<Guid, bool> availabilities = _inventoryManager.GetProductsAvailability(productList.Products.Select(rp => rp.ProductId).ToArray());
            // Maps each catalog identifier to its code so every product line can carry its catalog
            // code; ToDictionary throws if two catalogs share an identifier.
            Dictionary<Guid, string> catalogCodes = _catalogManager.GetCatalogs().ToDictionary(c => c.CatalogId, c => c.Code);

            // The page count rounds up: 45 products with a page size of 20 give ceiling(2.25) = 3
            // pages, and the decimal cast keeps the fraction that integer division would drop. A
            // page size of 0 gives 0 pages instead of a division by zero. Page sizes come from
            // configuration, the sort options from BuildList, the directions are fixed to "asc"
            // and "desc", and each list marks the value currently in use as selected.
            return new TViewModel
            {
                Path = path,
                SubPath = subPath,
                ProductPath = productPath,
                Ancestors = ancestors,
                Filters = filters,
                SerializedFilters = serializedFilters,
                Page = productList.Page,
                PageSize = productList.PageSize,
                ProductCount = productList.Count,
                PageCount = productList.PageSize == 0 ? 0 : (int)Math.Ceiling((decimal)productList.Count / productList.PageSize),
                SortExpression = productList.SortExpression,
                SortDirection = productList.SortDirection,
                AllowViewAll = _yosemiteConfiguration.ProductLists.AllowedPageSizes.AllowAll,
                AvailablePageSizes = _yosemiteConfiguration.ProductLists.AllowedPageSizes.Cast<PageSizeElement>().Select(ps => new SelectListItem { Value = ps.Value.ToString(), Text = ps.Value.ToString(), Selected = ps.Value == productList.PageSize }).ToList(),
                AvailableSortExpressions = sortExpressions.Select(se => new SelectListItem { Value = se.Key, Text = se.Value, Selected = se.Key == productList.SortExpression }).ToList(),
                AvailableSortDirections = new[] { "asc", "desc" }.Select(sd => new SelectListItem { Value = sd, Text = sd, Selected = sd == productList.SortDirection }).ToList(),
                Products = GetProductModels(productList.Products, availabilities, catalogCodes, _userContextManager.DisplayTax)
            };
        }

        /// <summary>
        /// The lines of a product list, as the catalog and the search show them.
        /// </summary>
        internal static List<ProductListViewModel.ProductViewModel> GetProductModels(IEnumerable<ReferenceProduct> products, Dictionary<Guid, bool> availabilities, Dictionary<Guid, string> catalogCodes, bool displayTax)
        {
            // Builds one line per product, with the list materialised once. A product whose
            // catalog identifier is not in catalogCodes gets a null catalog code, and one absent
            // from availabilities is unavailable.
            return products.Select(rp =>
            {
                // Same fallbacks as the product page: a variant shows its variable product's name, brand and description when it has none.
                BaseProduct baseProduct = rp.GetBaseProduct();
                // A product without its own brand falls back to the base product's brand; the
                // brand code stays null when neither has one.
                Brand brand = rp.Brand ?? baseProduct.Brand;
                // Name falls back from the product's own name to the base product's name, then to
                // the SKU, so a line always has some text; that name also becomes the image's
                // alternate text.
                string name = string.IsNullOrEmpty(rp.Name) ? string.IsNullOrEmpty(baseProduct.Name) ? rp.SKU : baseProduct.Name : rp.Name;
                // The price is built from PriceWithLowerQuantity and the caller's tax display
                // choice.
                return new ProductListViewModel.ProductViewModel
                {
                    SKU = rp.SKU,
                    Name = name,
                    ProductId = rp.ProductId,
                    BrandCode = brand == null ? null : brand.Code,
                    IsVariant = rp is VariantProduct,
                    CatalogCode = catalogCodes.ContainsKey(rp.CatalogId) ? catalogCodes[rp.CatalogId] : null,
                    IsAvailable = availabilities.ContainsKey(rp.ProductId) && availabilities[rp.ProductId],
                    Image = new ImageViewModel(rp.GetImage(), name),
                    Price = new PriceViewModel(rp.PriceWithLowerQuantity, displayTax),
                    ShortDescription = string.IsNullOrEmpty(rp.ShortDescription) ? baseProduct.ShortDescription : rp.ShortDescription
                };
            }).ToList();
        }

        #endregion

        /// <summary>
        /// Initialize a new instance of the Melreza.WebStore.Yosemite.Web.Controllers.Catalog.CatalogController class.
        /// </summary>
        /// <param name="yosemiteConfiguration">Represent typed wrapped around the configuration section.</param>
        /// <param name="userContextManager">Represent user context manager.</param>
        /// <param name="notifier">Represent notifier.</param>
        /// <param name="catalogManager">Represent catalog manager.</param>
        /// <param name="productListManager">Represent product list manager.</param>
        /// <param name="inventoryManager">Represent inventory manager.</param>
        /// <param name="seoManager">Represent SEO manager.</param>
        public CatalogController(
            YosemiteConfiguration yosemiteConfiguration,
            IUserContextManager userContextManager,
            INotifier notifier,
            ICatalogManager catalogManager,
            IProductListManager productListManager,
            IInventoryManager inventoryManager,
            ISEOManager seoManager)
            : base(userContextManager, notifier, yosemiteConfiguration)
        {
            // The base controller receives the user context manager, notifier and configuration
            // too; these fields keep this controller's own references.
            _notifier = notifier;
            _seoManager = seoManager;
            _catalogManager = catalogManager;
            _inventoryManager = inventoryManager;
            _productListManager = productListManager;
            _userContextManager = userContextManager;
            _yosemiteConfiguration = yosemiteConfiguration;
        }

        /// <summary>
        /// Get value from attribute.
        /// </summary>
        /// <param name="attributeValue"> Represent an attribute value.</param>
        /// <param name="selectable"> True if selectable, fasle if not.</param>
        /// <returns> Attribute value.</returns>
        private object GetValue(AttributeValue attributeValue, bool selectable)
        {
            // Picks the typed value that matches the attribute's type code, compared without
            // regard to case. Null stays the result when nothing applies, and GetDisplayAttributes
            // drops such attributes.
            object value = null;
            if ("boolean".Equals(attributeValue.Attribute.AttributeTypeCode, StringComparison.OrdinalIgnoreCase))
            {
                value = attributeValue.BooleanValue;
            }
            else if ("datetime".Equals(attributeValue.Attribute.AttributeTypeCode, StringComparison.OrdinalIgnoreCase))
            {
                value = attributeValue.DateTimeValue;
            }
            else if ("decimal".Equals(attributeValue.Attribute.AttributeTypeCode, StringComparison.OrdinalIgnoreCase))
            {
                value = attributeValue.DecimalValue;
            }
            else if ("integer".Equals(attributeValue.Attribute.AttributeTypeCode, StringComparison.OrdinalIgnoreCase))
            {
                value = attributeValue.IntValue;
            }
            else if ("list".Equals(attributeValue.Attribute.AttributeTypeCode, StringComparison.OrdinalIgnoreCase))
            {
                // List attributes show their value text and fall back to the list code when that
                // text is empty.
                value = string.IsNullOrEmpty(attributeValue.ListValue) ? attributeValue.ListCode : attributeValue.ListValue;
            }
            else if ("string".Equals(attributeValue.Attribute.AttributeTypeCode, StringComparison.OrdinalIgnoreCase))
            {
                value = attributeValue.StringValue;
            }
            else
            {
                // Any other type code is only allowed for display: GetSelectableAttributes passes
                // true and so throws here for such attributes.
                if (selectable)
                {
                    throw new NotSupportedException("Not supported selectable attribute type");
                }
                // With no files the value stays null, so the attribute is not displayed.
                if (attributeValue.Files.Any())
                {
                    // Files become a label-to-path map, the label taken from Name, then Title,
                    // then AlternateText, then Path. Two files with the same label make
                    // ToDictionary throw.
                    value = attributeValue.Files.ToDictionary(f => string.IsNullOrEmpty(f.Name) ? string.IsNullOrEmpty(f.Title) ? string.IsNullOrEmpty(f.AlternateText) ? f.Path : f.AlternateText : f.Title : f.Name, f => f.Path);
                }
            }
            return value;
        }

        /// <summary>
        /// Build linked product model.
        /// </summary>
        /// <param name="catalogCode">Catalog code.</param>
        /// <param name="productLink">Cross selling product link.</param>
        /// <returns>Linked product model.</returns>
        private LinkedProductViewModel GetModel(string catalogCode, ProductLink productLink)
        {
            // Builds a cross-sell or up-sell line. The base product supplies the name and fallback
            // brand; the reference product supplies SKU, price, image and its own brand.
            BaseProduct baseProduct;
            ReferenceProduct referenceProduct;

            // For a variable product the line shows its default variant's SKU, price and image,
            // with the variable product's name.
            if (productLink.LinkedProduct is VariableProduct)
            {
                baseProduct = productLink.LinkedProduct;
                referenceProduct = ((VariableProduct)productLink.LinkedProduct)?.DefaultVariantProduct;
            }
            else
            {
                // Any other linked product is used as both base and reference product.
                baseProduct = productLink.LinkedProduct;
                referenceProduct = productLink.LinkedProduct as ReferenceProduct;
            }

            // The name falls back to the reference product's SKU; the brand is the reference
            // product's, else the base product's, else null.
            LinkedProductViewModel model = new LinkedProductViewModel
            {
                CatalogCode = catalogCode,
                SKU = referenceProduct.SKU,
                Name = string.IsNullOrEmpty(baseProduct.Name) ? referenceProduct.SKU : baseProduct.Name,
                Price = new PriceViewModel(referenceProduct.PriceWithLowerQuantity, _userContextManager.DisplayTax),
                BrandCode = referenceProduct.Brand == null ? baseProduct.Brand == null ? null : baseProduct.Brand.Code : referenceProduct.Brand.Code,
            };
            // The image is set after the initializer because it uses model.Name as its alternate
            // text.
            model.Image = new ImageViewModel(referenceProduct.GetImage(), model.Name);

            return model;
        }

        /// <summary>
        /// Get selectable attributes.
        /// </summary>
        /// <param name="variantProduct">Variant product.</param>
        /// <returns>Selectable attributes.</returns>
        private Dictionary<string, IEnumerable<SelectListItem>> GetSelectableAttributes(VariantProduct variantProduct)
        {
            // Builds one option list per selectable attribute of this variant, keyed by attribute
            // name. Each option's value is the SKU of a sibling variant to switch to, so picking
            // an option leads to another variant.
            Dictionary<string, IEnumerable<SelectListItem>> model = new Dictionary<string, IEnumerable<SelectListItem>>();

            VariableProduct variableProduct = variantProduct.VariableProduct;
            // Selectable attributes are those of this variant's own values with AllowSelection,
            // ordered by Attribute.Order; that order drives the cascade below.
            List<Melreza.WebStore.Client.Attribute> selectableAttributes = variantProduct.AttributeValues.OrderBy(av => av.Attribute.Order).Select(av => av.Attribute).Where(a => a.AllowSelection).ToList();
            if (selectableAttributes.Any())
            {
                // For every sibling variant, keyed by SKU, the pairs of attribute identifier and
                // value for the selectable attributes. SKUs must be unique among the siblings, and
                // the current variant must be one of them, as later lookups read its SKU here.
                Dictionary<string, List<Tuple<Guid, dynamic>>> variantsValues = variableProduct.VariantProducts.ToDictionary(vp => vp.SKU, vp => vp.AttributeValues.Join(selectableAttributes, av => av.AttributeId, sa => sa.AttributeId, (av, sa) => new Tuple<Guid, dynamic>(av.AttributeId, GetValue(av, true))).ToList());
                for (int i = 0; i < selectableAttributes.Count(); i++)
                {
                    Melreza.WebStore.Client.Attribute attribute = selectableAttributes.ElementAt(i);

                    IEnumerable<KeyValuePair<string, List<Tuple<Guid, dynamic>>>> vvs;
                    // Options cascade: the first attribute draws from all variants; each later one
                    // only from variants that share the current variant's values for every earlier
                    // attribute. With Color then Size and the current variant Red/M, Color lists
                    // every color and Size lists only sizes that exist in Red.
                    if (i == 0)
                    {
                        vvs = variantsValues;
                    }
                    else
                    {
                        // The current variant's values, narrowed to the attributes before index i.
                        List<Tuple<Guid, dynamic>> previousAttributeValues = variantsValues[variantProduct.SKU];
                        IEnumerable<Guid> previousAttributeIds = selectableAttributes.Take(i).Select(sa => sa.AttributeId);
                        IEnumerable<Tuple<Guid, dynamic>> previousValues = previousAttributeValues.Join(previousAttributeIds, v => v.Item1, sa => sa, (v, sa) => v).ToList();

                        // Values are dynamic, so == is resolved on their runtime types and strings
                        // match by content, not by reference.
                        vvs = variantsValues.Where(vv => previousValues.All(pv => vv.Value.Any(v => (v.Item1 == pv.Item1) && (v.Item2 == pv.Item2))));
                    }

                    // For each candidate variant this takes its value for the attribute, drops
                    // variants without one, and groups the rest by value, so each distinct value
                    // gives one option.
                    IEnumerable<SelectListItem> attributeValues = vvs.ToDictionary(cvv => cvv.Key, cvv => cvv.Value.FirstOrDefault(v => v.Item1 == attribute.AttributeId)).Where(kvp => kvp.Value != null).GroupBy(kvp => kvp.Value.Item2).Select(g =>
                    {
                        // An option's text is the value, or empty for null. Its value is the
                        // current SKU when the value is the current variant's own; otherwise it is
                        // the SKU with the lowest variant Order in the group, so two Red/S
                        // variants with Order 3 and 1 give the one with Order 1.
                        SelectListItem item = new SelectListItem
                        {
                            Text = g.Key == null ? string.Empty : g.Key.ToString(),
                            Value = variantsValues[variantProduct.SKU].First(v => v.Item1 == attribute.AttributeId).Item2 == g.Key ? variantProduct.SKU : g.OrderBy(v => variableProduct.VariantProducts.First(vp => vp.SKU == v.Key).Order).First().Key
                        };
                        // The option holding the current SKU is the selected one; options are then
                        // sorted by text, which compares as strings, so "10" comes before "9".
                        item.Selected = item.Value == variantProduct.SKU;
                        return item;
                    }).OrderBy(o => o.Text);
                    // Dictionary.Add throws if two selectable attributes share a name.
                    model.Add(attribute.Name, attributeValues.ToList());
                }
            }
            return model;
        }

        /// <summary>
        /// Get display attributes.
        /// </summary>
        /// <param name="product">Product.</param>
        /// <returns>Display ttributes.</returns>
        private IEnumerable<ProductDefinitionViewModel.Attribute> GetDisplayAttributes(BaseProduct product)
        {
            // Display attributes are the product's own values and, for a variant, the values of
            // its variable product after them.
            IEnumerable<AttributeValue> attributeValues = product.AttributeValues;
            if (product is VariantProduct)
            {
                // Sorting by Attribute.Order below is stable, so for equal orders the variant's
                // own values stay ahead of the variable product's.
                attributeValues = attributeValues.Concat(((VariantProduct)product).VariableProduct.AttributeValues);
            }

            // Only attributes flagged for product detail are kept, except the two configured image
            // attribute codes, matched without regard to case. Nulls from GetValue are removed,
            // and names fall back to the attribute code.
            return attributeValues.Where(av => av.Attribute.ShowInProductDetail && (!_yosemiteConfiguration.ProductImageAttributeCode.Equals(av.Attribute.Code, StringComparison.OrdinalIgnoreCase) && !_yosemiteConfiguration.ProductImagesAttributeCode.Equals(av.Attribute.Code, StringComparison.OrdinalIgnoreCase))).OrderBy(av => av.Attribute.Order).Select(av => new ProductDefinitionViewModel.Attribute
            {
                Value = GetValue(av, false),
                Name = string.IsNullOrEmpty(av.Attribute.Name) ? av.Attribute.Code : av.Attribute.Name
            }).Where(a => a.Value != null).ToList();
        }

        /// <summary>
        /// Product definition.
        /// </summary>
        /// <param name="referenceProduct">Reference product.</param>
        /// <param name="orderSubsetId">Order subset identifier.</param>
        /// <param name="previousProductId">Previous product identifier.</param>
        /// <param name="quantity">Quantity of products.</param>
        /// <param name="path">Path.</param>
        /// <param name="schemaOrg">Schema.org.</param>
        /// <returns>View or partial view result.</returns>
        private ActionResult ProductDefinition(ReferenceProduct referenceProduct, Guid? orderSubsetId, Guid? previousProductId, int? quantity, string path, Melreza.WebStore.Yosemite.Web.Models.Catalog.ProductSEOViewModel.SchemaOrgViewModel schemaOrg)
        {
            // Shared by the three ProductDefinition actions: builds the definition model from an
            // already resolved product and returns it as a partial view.
            BaseProduct baseProduct = referenceProduct.GetBaseProduct();
            // Same brand fallback as the list lines: the product's own brand, else the base
            // product's.
            Brand brand = referenceProduct.Brand ?? baseProduct.Brand;

            // Stock is asked for this one product; with no entry the available quantity below is
            // 0.
            Stock inventory = _inventoryManager.GetInventories(new[] { referenceProduct.ProductId }).FirstOrDefault();

            // Name falls back to the base product's name, then to the SKU.
            string name = string.IsNullOrEmpty(referenceProduct.Name) ? string.IsNullOrEmpty(baseProduct.Name) ? referenceProduct.SKU : baseProduct.Name : referenceProduct.Name;
            // The extra images come first from GetImages; the main image is then inserted at index
            // 0 so it always leads the list.
            List<ImageViewModel> images = referenceProduct.GetImages().Select(i => new ImageViewModel(i, name)).ToList();
            File image = referenceProduct.GetImage();
            images.Insert(0, new ImageViewModel(image, name));

            // Available quantity is capped by the configured maximum: no stock entry or no
            // quantity gives 0, unlimited stock gives int.MaxValue so the maximum wins, and a
            // stock of 4 under a maximum of 10 gives 4. Descriptions fall back to the base
            // product's when the product's own are empty, and the catalog code is looked up from
            // the product's catalog identifier.
            ProductDefinitionViewModel model = new ProductDefinitionViewModel
            {
                Name = name,
                Path = path,
                Images = images,
                Quantity = quantity,
                SchemaOrg = schemaOrg,
                SKU = referenceProduct.SKU,
                OrderSubsetId = orderSubsetId,
                PreviousProductId = previousProductId,
                ProductId = referenceProduct.ProductId,
                ShortDescription = string.IsNullOrEmpty(referenceProduct.ShortDescription) ? baseProduct.ShortDescription : referenceProduct.ShortDescription,
                LongDescription = string.IsNullOrEmpty(referenceProduct.LongDescription) ? baseProduct.LongDescription : referenceProduct.LongDescription,
                AdditionalDescription = string.IsNullOrEmpty(referenceProduct.AdditionalDescription) ? baseProduct.AdditionalDescription : referenceProduct.AdditionalDescription,
                Attributes = GetDisplayAttributes(referenceProduct),
                Price = new PriceViewModel(referenceProduct.PriceWithLowerQuantity, _userContextManager.DisplayTax),
                CatalogCode = _catalogManager.GetCatalogs().Where(c => referenceProduct.CatalogId == c.CatalogId).Select(c => c.Code).FirstOrDefault(),
                AvailableQuantity = Math.Min(_yosemiteConfiguration.MaxQuantity, inventory == null ? 0 : inventory.Unlimited ? int.MaxValue : inventory.Quantity.HasValue ? inventory.Quantity.Value : 0)
            };

            // Brand code and logo are only set when a brand was found; the logo's alternate text
            // is the brand code.
            if (brand != null)
            {
                model.BrandCode = brand.Code;
                if (brand.LogoFile != null)
                {
                    model.BrandImage = new ImageViewModel(brand.LogoFile, brand.Code);
                }
            }

            // Only variants get selectable attributes, since options switch between sibling
            // variants.
            if (referenceProduct is VariantProduct)
            {
                VariantProduct variantProduct = referenceProduct as VariantProduct;
                model.SelectableAttributes = GetSelectableAttributes(variantProduct);
            }

            return PartialView(model);
        }

        /// <summary>
        /// Get ancestors.
        /// </summary>
        private IEnumerable<AncestorViewModel> GetAncestors(string catalogCode, string path)
        {
            // Reads a "__"-separated path whose first part, compared without regard to case, picks
            // the kind of breadcrumb. An empty path, one made only of separators, or an unknown
            // first part yields an empty list.
            List<AncestorViewModel> ancestors = new List<AncestorViewModel>();
            if (!string.IsNullOrEmpty(path))
            {
                string[] parts = path.Split(new[] { "__" }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Any())
                {
                    string firstPart = parts.First();
                    string[] otherParts = parts.Skip(1).ToArray();
                    // "Category__A__B" gives a catalog crumb followed by crumbs for A and B. The
                    // catalog comes from the catalogCode argument, not from the path, and an
                    // unknown catalog yields no crumbs.
                    if ("category".Equals(firstPart, StringComparison.OrdinalIgnoreCase))
                    {
                        Melreza.WebStore.Client.Catalog catalog = _catalogManager.GetCatalogs().FirstOrDefault(c => string.Equals(catalogCode, c.Code, StringComparison.OrdinalIgnoreCase));
                        if (catalog != null)
                        {
                            List<string> ancestorCodes = new List<string>();
                            string name = string.IsNullOrEmpty(catalog.Name) ? catalog.Code : catalog.Name;
                            ancestors.Add(new AncestorViewModel
                            {
                                Name = name,
                                Url = Url.Action("Catalog", new { controller = "Catalog", catalogCode = catalog.Code, name = name.ToNormalizedString() })
                            });
                            // Built like the trail in the Category action: codes matching no
                            // category are skipped, and each crumb links with the codes before it,
                            // so A gets an empty path and B gets "A".
                            foreach (string part in otherParts)
                            {
                                Category category = catalog.Categories.FirstOrDefault(c => c.Code.Equals(part, StringComparison.OrdinalIgnoreCase));
                                if (category != null)
                                {
                                    string categoryName = string.IsNullOrEmpty(category.Name) ? category.Code : category.Name;
                                    ancestors.Add(new AncestorViewModel
                                    {
                                        Name = categoryName,
                                        Url = Url.Action("Category", new
                                        {
                                            controller = "Catalog",
                                            catalogCode = catalog.Code,
                                            categoryCode = category.Code,
                                            name = categoryName.ToNormalizedString(),
                                            path = ancestorCodes.Any() ? string.Join("__", ancestorCodes) : string.Empty
                                        })
                                    });
                                    ancestorCodes.Add(category.Code);
                                }
                            }
                        }
                    }
                    else if ("all".Equals(firstPart, StringComparison.OrdinalIgnoreCase))
                    {
                        // "All" needs no further parts and links to the All action.
                        ancestors.Add(new AncestorViewModel
                        {
                            Url = Url.Action("All", "Catalog"),
                            Name = CatalogResources.AllProductsAncestorName
                        });
                    }
                    else if ("brand".Equals(firstPart, StringComparison.OrdinalIgnoreCase))
                    {
                        // "Brand__B1" gives one crumb showing the brand code itself; with no code
                        // after the first part there is no crumb.
                        string brandCode = otherParts.FirstOrDefault();
                        if (!string.IsNullOrEmpty(brandCode))
                        {
                            ancestors.Add(new AncestorViewModel
                            {
                                Name = brandCode,
                                Url = Url.Action("Brand", new { controller = "Catalog", brandCode = brandCode })
                            });
                        }
                    }
                    else if ("catalog".Equals(firstPart, StringComparison.OrdinalIgnoreCase))
                    {
                        // "Catalog__C1" gives one crumb named after the catalog found by code,
                        // ignoring case, or the code when no name is found.
                        string code = otherParts.FirstOrDefault();
                        if (!string.IsNullOrEmpty(code))
                        {
                            string name = _catalogManager.GetCatalogs().Where(c => string.Equals(c.Code, code, StringComparison.OrdinalIgnoreCase)).Select(c => c.Name).FirstOrDefault();
                            ancestors.Add(new AncestorViewModel
                            {
                                Name = string.IsNullOrEmpty(name) ? code : name,
                                Url = Url.Action("Catalog", new { controller = "Catalog", catalogCode = code })
                            });
                        }
                    }
                    else if ("basket".Equals(firstPart, StringComparison.OrdinalIgnoreCase))
                    {
                        // "Basket" links to the basket page.
                        ancestors.Add(new AncestorViewModel
                        {
                            Url = Url.Action("Index", "Basket"),
                            Name = CatalogResources.BasketAncestorName
                        });
                    }
                    else if ("search".Equals(firstPart, StringComparison.OrdinalIgnoreCase) && otherParts.Length == 3)
                    {
                        // A search path needs exactly three parts after "search": expression, sort
                        // expression and sort direction. The first crumb has no URL; the second
                        // links back to the search with those three values.
                        ancestors.Add(new AncestorViewModel
                        {
                            Name = CatalogResources.SearchAncestorName
                        });
                        ancestors.Add(new AncestorViewModel
                        {
                            Name = otherParts[0],
                            Url = Url.Action("Search", new { controller = "Search", searchExpression = otherParts[0], sortExpression = otherParts[1], sortDirection = otherParts[2] })
                        });
                    }
                }
            }
            // Callers get an empty list, never null, when the path gives no breadcrumb.
            return ancestors;
        }

        #region Partial Views

        /// <summary>
        /// Display a cross selling product list.
        /// </summary>
        /// <param name="catalogCode">Cross selling catalog code.</param>
        /// <param name="productId">Cross selling product identifier.</param>
        /// <returns>Cross selling product list.</returns>
        [ChildActionOnly]
        public ActionResult CrossSell(string catalogCode, Guid productId)
        {
            // ChildActionOnly lets this render only inside another view. Every linked line carries
            // the catalog code passed in, not one looked up from the linked product.
            IEnumerable<LinkedProductViewModel> model = _catalogManager.GetCrossSell(productId).Select(pl => GetModel(catalogCode, pl)).ToList();

            return PartialView(model);
        }

        /// <summary>
        /// Display a up selling product list.
        /// </summary>
        /// <param name="catalogCode">Up selling catalog code.</param>
        /// <param name="productId">Up selling product identifier.</param>
        /// <returns>Up selling product list.</returns>
        [ChildActionOnly]
        public ActionResult UpSell(string catalogCode, Guid productId)
        {
            // Same mapping as CrossSell, over the up-sell links of the product.
            IEnumerable<LinkedProductViewModel> model = _catalogManager.GetUpSell(productId).Select(pl => GetModel(catalogCode, pl)).ToList();

            return PartialView(model);
        }

        /// <summary>
        /// Display a product.
        /// </summary>
        /// <param name="catalogCode">Product catalog code.</param>
        /// <param name="sku">Product SKU.</param>
        /// <param name="path">Path.</param>
        /// <returns>Product.</returns>
        [HttpGet]
        public ActionResult Product(string catalogCode, string sku, string path)
        {
            // Products are looked up by catalog code and SKU; a miss sends the user home with an
            // error notification.
            ReferenceProduct referenceProduct = _catalogManager.GetProduct(catalogCode, sku);
            if (referenceProduct == null)
            {
                _notifier.Notify(NotificationType.Error, CatalogResources.ProductNotFoundErrorMessage);
                return RedirectToAction("Index", "Home");
            }

            BaseProduct baseProduct = referenceProduct.GetBaseProduct();

            // ToList makes the breadcrumb a list once, since it is both stored on the model and
            // read for its last crumb.
            IEnumerable<AncestorViewModel> ancestors = GetAncestors(catalogCode, path).ToList();

            // The last crumb, or null when the path gave none, is passed to the product SEO
            // lookup. The name uses the same fallback chain as the product definition.
            ProductViewModel model = new ProductViewModel
            {
                SKU = sku,
                Path = path,
                Ancestors = ancestors,
                CatalogCode = catalogCode,
                BaseProductId = baseProduct.ProductId,
                ProductSEO = _seoManager.GetProductSEO(referenceProduct, ancestors.LastOrDefault()),
                Name = string.IsNullOrEmpty(referenceProduct.Name) ? (string.IsNullOrEmpty(baseProduct.Name) ? referenceProduct.SKU : baseProduct.Name) : referenceProduct.Name
            };

            return View(model);
        }

        /// <summary>
        /// Display a product definition.
        /// </summary>
        /// <param name="catalogCode">Product catalog code.</param>
        /// <param name="sku">Product SKU.</param>
        /// <param name="quantity">Product quantity.</param>
        /// <param name="orderSubsetId">Order subset identifier.</param>
        /// <returns>Product definition.</returns>
        [ChildActionOnly]
        public ActionResult ProductDefinition(string catalogCode, string sku, int? quantity, Guid? orderSubsetId, Guid? previousProductId, string path, Melreza.WebStore.Yosemite.Web.Models.Catalog.ProductSEOViewModel.SchemaOrgViewModel schemaOrg)
        {
            // Child-action form: the caller supplies the schema.org data and the previous product
            // identifier, and both are passed through unchanged.
            ReferenceProduct referenceProduct = _catalogManager.GetProduct(catalogCode, sku);

            return ProductDefinition(referenceProduct, orderSubsetId, previousProductId, quantity, path, schemaOrg);
        }

        /// <summary>
        /// Display a product definition.
        /// </summary>
        /// <param name="orderSubsetId">Current order subset identifier.</param>
        /// <param name="productId">Product identifier.</param>
        /// <param name="quantity">Quantity.</param>
        /// <returns>Product definition.</returns>
        [HttpPost]
        public ActionResult ProductDefinition(Guid orderSubsetId, Guid productId, int quantity, string path)
        {
            // The POST form finds the product by identifier and answers 404 when it is missing.
            ReferenceProduct referenceProduct = _catalogManager.GetProduct(productId);
            if (referenceProduct == null)
            {
                return HttpNotFound();
            }
            // SEO is built without a breadcrumb crumb, only to take its schema.org part.
            ProductSEOViewModel productSEO = _seoManager.GetProductSEO(referenceProduct, null);
            // The product's own identifier is passed as the previous product identifier.
            return ProductDefinition(referenceProduct, orderSubsetId, productId, quantity, path, productSEO.SchemaOrg);
        }

        /// <summary>
        /// Display a product definition.
        /// </summary>
        /// <param name="catalogCode">Product catalog code.</param>
        /// <param name="sku">Product SKU.</param>
        /// <param name="quantity">Product quantity.</param>
        /// <param name="orderSubsetId">Order subset identifier.</param>
        /// <param name="previousProductId">Previous product identifier.</param>
        /// <param name="path">Path.</param>
        /// <returns>Product definition.</returns>
        [HttpGet]
        [NoCache]
        public ActionResult ProductDefinition(string catalogCode, string sku, int? quantity, Guid? orderSubsetId, Guid? previousProductId, string path)
        {
            // The GET form, marked NoCache, finds the product by catalog code and SKU and answers
            // 404 when it is missing.
            ReferenceProduct referenceProduct = _catalogManager.GetProduct(catalogCode, sku);
            if (referenceProduct == null)
            {
                return HttpNotFound();
            }
            // As in the POST form, SEO is built without a crumb and only its schema.org part is
            // used.
            ProductSEOViewModel productSEO = _seoManager.GetProductSEO(referenceProduct, null);
            return ProductDefinition(referenceProduct, orderSubsetId, previousProductId, quantity, path, productSEO.SchemaOrg);
        }
        #endregion Partial Views
    }
}
