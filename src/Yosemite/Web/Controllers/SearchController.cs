/*
 * Serves the search results page in one request. Hits from the search index give product ids,
 * which become the product list manager's primary filter before the list is built and sorted.
 * Availability and catalog codes are then fetched for the listed products, and
 * CatalogController.GetProductModels builds their view models. Only one page of hits is requested,
 * so results always fit on a single page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Melreza.WebStore.Client;
using Melreza.WebStore.Yosemite.Web.Controllers.Catalog;
using Melreza.WebStore.Yosemite.Web.Models.Catalog;
using Melreza.WebStore.Yosemite.Web.Runtime.Cache;
using Melreza.WebStore.Yosemite.Web.Runtime.Configuration;
using Melreza.WebStore.Yosemite.Web.Runtime.Managers;
using Melreza.WebStore.Yosemite.Web.Runtime.Notifier;
using CatalogResources = Melreza.WebStore.Yosemite.Web.Resources.Controllers.CatalogController;

namespace Melreza.WebStore.Yosemite.Web.Controllers
{
    /// <summary>
    /// Lists the products found by a search, as the catalog lists its products.
    /// </summary>
    public class SearchController : BaseController
    {
        /// <summary>
        /// Name of the search index queried. Every hit must carry a "ProductId" field holding a
        /// Guid string, or Guid.Parse throws.
        /// </summary>
        private const string ProductsIndex = "products";

        private readonly ISearchManager _searchManager;
        private readonly ICatalogManager _catalogManager;
        private readonly IInventoryManager _inventoryManager;
        private readonly IProductListManager _productListManager;
        private readonly IUserContextManager _userContextManager;
        private readonly YosemiteConfiguration _yosemiteConfiguration;

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchController" /> class.
        /// </summary>
        public SearchController(YosemiteConfiguration yosemiteConfiguration, IUserContextManager userContextManager, INotifier notifier, ISearchManager searchManager, ICatalogManager catalogManager, IProductListManager productListManager, IInventoryManager inventoryManager)
            : base(userContextManager, notifier, yosemiteConfiguration)
        {
            _searchManager = searchManager;
            _catalogManager = catalogManager;
            _inventoryManager = inventoryManager;
            _productListManager = productListManager;
            _userContextManager = userContextManager;
            _yosemiteConfiguration = yosemiteConfiguration;
        }

        /// <summary>
        /// Display the products that best match the search expression, as many as the search page size, sorted as asked.
        /// </summary>
        [HttpGet]
        public ActionResult Search(string searchExpression, string sortExpression, string sortDirection)
        {
            // A null or empty expression skips the search and leaves no ids, so the filter below
            // can match nothing. Otherwise hits are taken from offset 0 up to Search.PageSize:
            // with 50, at most 50 ids, though variant matching can still list other members of
            // their families.
            Guid[] productIds = string.IsNullOrEmpty(searchExpression) ? new Guid[0] : _searchManager.Search(ProductsIndex, searchExpression, 0, _yosemiteConfiguration.Search.PageSize).Items.Select(i => Guid.Parse(i.Fields["ProductId"])).ToArray();

            // A list shows a variable product through its default variant, so a found variable product or variant
            // brings in the default variant of its family.
            _productListManager.SetPrimaryFilter(rp => productIds.Contains(rp.ProductId) || (rp is VariantProduct && (productIds.Contains((rp as VariantProduct).VariableProduct.ProductId) || (rp as VariantProduct).VariableProduct.VariantProducts.Any(vp => productIds.Contains(vp.ProductId)))), new ValueKey("search", searchExpression));

            IEnumerable<object> deserializedFilters;
            Dictionary<string, string> productListSortExpressions;
            // BuildList returns the sort expression and direction it actually applied. The model
            // echoes those, so the selected options show what was used rather than what was asked
            // for.
            ProductListManager.ProductList productList = _productListManager.BuildList(sortExpression, sortDirection, null, -1, null, out deserializedFilters, out productListSortExpressions);

            // Availability is asked only for listed products and handed to GetProductModels as a
            // map from product id.
            Dictionary<Guid, bool> availabilities = _inventoryManager.GetProductsAvailability(productList.Products.Select(rp => rp.ProductId).ToArray());
            // All catalogs are mapped from id to code; ToDictionary throws if two catalogs share
            // an id.
            Dictionary<Guid, string> catalogCodes = _catalogManager.GetCatalogs().ToDictionary(c => c.CatalogId, c => c.Code);

            // PageCount is always 1 because search results never span pages. ProductPath joins
            // four parts with "__": "red shoe", "price" and "asc" give "search__red
            // shoe__price__asc". A "__" inside the expression would add extra parts. Sort
            // directions are the fixed "asc" and "desc", shown as raw text.
            ProductListViewModel model = new ProductListViewModel
            {
                Page = productList.Page,
                PageCount = 1,
                PageSize = productList.PageSize,
                ProductCount = productList.Count,
                SortExpression = productList.SortExpression,
                SortDirection = productList.SortDirection,
                // Read back by CatalogController.GetAncestors to lead from a product to these results.
                ProductPath = string.Join("__", "search", searchExpression, productList.SortExpression, productList.SortDirection),
                Ancestors = new[] { new AncestorViewModel { Name = CatalogResources.SearchAncestorName }, new AncestorViewModel { Name = searchExpression } },
                AvailableSortExpressions = productListSortExpressions.Select(se => new SelectListItem { Value = se.Key, Text = se.Value, Selected = se.Key == productList.SortExpression }).ToList(),
                AvailableSortDirections = new[] { "asc", "desc" }.Select(sd => new SelectListItem { Value = sd, Text = sd, Selected = sd == productList.SortDirection }).ToList(),
                Products = CatalogController.GetProductModels(productList.Products, availabilities, catalogCodes, _userContextManager.DisplayTax)
            };

            return View(model);
        }
    }
}
