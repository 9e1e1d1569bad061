/*
 * Checks that the product definition action gives a view model for a known product and a not-found
 * result for an unknown SKU. Controller builds the catalog controller over one new test store. It
 * joins a catalog service client, the product list manager with its filter manager, the inventory
 * manager and the SEO manager. First it points the MVC dependency resolver at the test
 * configuration.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Melreza.WebStore.Client;
using Melreza.WebStore.Yosemite.Web.Controllers.Catalog;
using Melreza.WebStore.Yosemite.Web.Models.Catalog;
using Melreza.WebStore.Yosemite.Web.Runtime.Configuration;
using Melreza.WebStore.Yosemite.Web.Runtime.Managers;
using Melreza.WebStore.Yosemite.Web.Runtime.Notifiers;
using Melreza.WebStore.Yosemite.Web.Runtime.UserContext;
using Xunit;

namespace Melreza.WebStore.Tests
{
    public class CatalogControllerTests
    {
        private static CatalogController Controller()
        {
            var store = TestStore.New();
            var configuration = TestConfig.Yosemite();
            // The product images' attribute code is read through the site's resolver, as the site's kernel binds it.
            System.Web.Mvc.DependencyResolver.SetResolver(type => type == typeof(YosemiteConfiguration) ? configuration : null, type => new object[0]);
            // The store client is passed through Lazy, so it is read only when the catalog client
            // first needs it.
            var catalogClient = new EnhancedCatalogServiceClient(new Lazy<IStoreServiceClient>(() => store.StoreClient), store.UserContextManager);
            var controller = new CatalogController(configuration, store.UserContextManager, new Notifier(new SessionUserContext(new HttpContextWrapper(HttpContext.Current))), store.CatalogManager,
                new ProductListManager(configuration, store.UserContextManager, catalogClient, new FilterManager(store.Cache, store.UserContextManager, catalogClient), store.Cache),
                new InventoryManager(store.UserContextManager, store.Cache, store.StoreClient), new SEOManager(store.UserContextManager, store.CatalogManager, store.StoreContextManager, configuration));
            // The controller gets the current HTTP context, empty route data and, below, an empty
            // route collection.
            controller.ControllerContext = new ControllerContext(new HttpContextWrapper(HttpContext.Current), new RouteData(), controller);
            controller.Url = new UrlHelper(controller.ControllerContext.RequestContext, new RouteCollection());
            return controller;
        }

        [Fact]
        public void TheDefinitionOfAProductIsShownAndThatOfAnUnknownOneIsNotFound()
        {
            // Passes the catalog code, the SKU and 1, with the other arguments null.
            var model = (ProductDefinitionViewModel)((PartialViewResult)Controller().ProductDefinition("CAMPING", "TENT-2P", 1, null, null, null)).Model;
            Assert.Equal("Dome tent, 2 persons", model.Name);

            // An unknown SKU in a known catalog gives HttpNotFoundResult instead of a partial
            // view.
            Assert.IsType<HttpNotFoundResult>(Controller().ProductDefinition("CAMPING", "TENT-9P", 1, null, null, null));
        }
    }
}
