/*
 * Runs SearchController.Search from end to end on the sample store. Search builds the controller
 * with a SearchManager, a ProductListManager, and catalog and inventory managers that share one
 * cache and one catalog client. It then calls the action and takes the view model from the
 * ViewResult. The tests check the order, availability, names and product path, and that a found
 * variant is listed once through its family's default variant.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Melreza.WebStore.Client;
using Melreza.WebStore.Yosemite.Web.Controllers;
using Melreza.WebStore.Yosemite.Web.Models.Catalog;
using Melreza.WebStore.Yosemite.Web.Runtime.Managers;
using Melreza.WebStore.Yosemite.Web.Runtime.Notifiers;
using Melreza.WebStore.Yosemite.Web.Runtime.UserContext;
using Xunit;

namespace Melreza.WebStore.Tests
{
    public class SearchControllerTests
    {
        private static ProductListViewModel Search(string searchExpression, string sortExpression, string sortDirection)
        {
            var store = TestStore.New();
            var configuration = TestConfig.Yosemite();
            var catalogClient = new EnhancedCatalogServiceClient(new Lazy<IStoreServiceClient>(() => store.StoreClient), store.UserContextManager);
            // HttpContextWrapper refuses a null context, so HttpContext.Current must be set before
            // Search runs.
            var controller = new SearchController(configuration, store.UserContextManager, new Notifier(new SessionUserContext(new HttpContextWrapper(HttpContext.Current))),
                new SearchManager(store.Cache, catalogClient), store.CatalogManager,
                new ProductListManager(configuration, store.UserContextManager, catalogClient, new FilterManager(store.Cache, store.UserContextManager, catalogClient), store.Cache),
                new InventoryManager(store.UserContextManager, store.Cache, store.StoreClient));
            return (ProductListViewModel)((ViewResult)controller.Search(searchExpression, sortExpression, sortDirection)).Model;
        }

        [Fact]
        public void TheProductsFoundAreListedSortedWithTheirAvailabilityAndAPathBackToTheSearch()
        {
            var model = Search("tent", "name", "asc");

            Assert.Equal(new[] { "CAMP-KIT", "TENT-2P", "TENT-4P" }, model.Products.Select(p => p.SKU));
            Assert.Equal(new[] { true, true, false }, model.Products.Select(p => p.IsAvailable));
            Assert.Equal("Dome tent, 2 persons", model.Products.ElementAt(1).Name);
            // The path joins "search", the search expression, the sort expression and the
            // direction with double underscores.
            Assert.Equal("search__tent__name__asc", model.ProductPath);
        }

        [Fact]
        public void AVariantFoundListsItsFamilyOnceThroughTheDefaultVariant()
        {
            // Searching for one variant's SKU yields a single entry, the default variant JACKET-M,
            // named after its family.
            var model = Search("JACKET-L", null, null);

            Assert.Equal("JACKET-M", model.Products.Single().SKU);
            Assert.Equal("Rain jacket", model.Products.Single().Name);
        }
    }
}
