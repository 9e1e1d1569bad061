/*
 * Checks the home page model. HomeController is built from the test store's managers and the test
 * configuration. Its Index result should list the home products' SKUs in order and skip a product
 * that has nothing to show.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Melreza.WebStore.Client;
using Melreza.WebStore.Yosemite.Web.Controllers;
using Melreza.WebStore.Yosemite.Web.Models.Home;
using Melreza.WebStore.Yosemite.Web.Runtime.Managers;
using Melreza.WebStore.Yosemite.Web.Runtime.Notifiers;
using Melreza.WebStore.Yosemite.Web.Runtime.UserContext;
using Xunit;

namespace Melreza.WebStore.Tests
{
    public class HomeControllerTests
    {
        [Fact]
        public void TheHomePageShowsTheCatalogsFeaturedProductsAndSkipsOneWithNothingToShow()
        {
            var store = TestStore.New();
            var configuration = TestConfig.Yosemite();
            // A variable product of the home category with no default variant.
            ((List<BaseProduct>)store.CatalogManager.GetHomeProducts()).Add(new VariableProduct { Name = "Tarp" });
            // The notifier keeps its notifications in the session of the current HTTP context, the
            // same context the controller is given below.
            var controller = new HomeController(configuration, store.UserContextManager, new Notifier(new SessionUserContext(new HttpContextWrapper(HttpContext.Current))), store.CatalogManager,
                new SEOManager(store.UserContextManager, store.CatalogManager, store.StoreContextManager, configuration));
            controller.ControllerContext = new ControllerContext(new HttpContextWrapper(HttpContext.Current), new RouteData(), controller);

            // Index is called with null. The expected SKU list has no entry for Tarp, the product
            // added above.
            var model = (IndexViewModel)((ViewResult)controller.Index(null)).Model;

            Assert.Equal(new[] { "TENT-2P", "JACKET-M", "CAMP-KIT", "STOVE", "BAG-SLEEP", "TENT-4P" }, model.Products.Select(p => p.SKU));
            // The second product's display name is checked as well as its SKU.
            Assert.Equal("Rain jacket", model.Products.ElementAt(1).Name);
        }
    }
}
