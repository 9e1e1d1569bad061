/*
 * Exercises the controller that switches a shopper's culture, currency and country. Each test
 * checks both the stored user context and where the user is sent next. Each test starts a shopper
 * under its own anonymous id. It then wraps the current HTTP context with an optional referrer and
 * the site's registered routes, so the controller can build redirect URLs. A refused switch must
 * leave the context as it was and add an error notification.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Melreza.WebStore.Yosemite.Web.App_Start;
using Melreza.WebStore.Yosemite.Web.Controllers;
using Melreza.WebStore.Yosemite.Web.Runtime.Notifier;
using Xunit;

namespace Melreza.WebStore.Tests
{
    public class ContextControllerTests
    {
        /// <summary>
        /// Builds a ContextController for the shopper and hands the referrer, possibly null, to the
        /// test HTTP wrapper. The route table comes from RouteConfig.RegisterRoutes, so UrlHelper
        /// resolves the site's real routes.
        /// </summary>
        private static ContextController Controller(BasketTests.Shopper shopper, Uri referrer = null)
        {
            var controller = new ContextController(shopper.UserContext, shopper.Notifier, TestConfig.Yosemite());
            var context = new TestHttp.Wrapper(HttpContext.Current, referrer);
            var routes = new RouteCollection();
            RouteConfig.RegisterRoutes(routes);
            controller.ControllerContext = new ControllerContext(context, new RouteData(), controller);
            controller.Url = new UrlHelper(new RequestContext(context, new RouteData()), routes);
            return controller;
        }

        [Fact]
        public void CultureCurrencyAndCountryAreSwitchedAndTheUserIsSentBackUnderTheNewCulture()
        {
            var shopper = BasketTests.Request(null, "context-switch");
            var controller = Controller(shopper);

            // With no referrer the controller redirects to Home/Index, and the culture route value
            // is the new culture's name.
            var result = (RedirectToRouteResult)controller.SetCulture(1036);
            Assert.Equal(1036, shopper.UserContext.CultureId);
            Assert.Equal(new object[] { "Home", "Index", "fr-FR" }, new[] { result.RouteValues["controller"], result.RouteValues["action"], result.RouteValues["culture"] });

            // Changing the currency must keep the culture just set and leave the country at 1.
            controller.SetCurrency(2);
            Assert.Equal(new[] { 2, 1036, 1 }, new[] { shopper.UserContext.CurrencyId, shopper.UserContext.CultureId, shopper.UserContext.Location.CountryId });

            controller.SetCountry(3);
            Assert.Equal(3, shopper.UserContext.Location.CountryId);
            // No notifications, because every switch in this test was accepted.
            Assert.Empty(shopper.Notifier.Notifications);
        }

        [Fact]
        public void TheUserIsSentBackToTheReferringPageUnderTheNewCulture()
        {
            var shopper = BasketTests.Request(null, "context-referrer");
            // The referrer's path starts with the old culture segment en-US. The redirect must
            // replace that segment and keep the rest of the path and the query string.
            var controller = Controller(shopper, new Uri("http://127.0.0.1/en-US/Catalog/CAMPING/camping?page=2"));

            var result = (RedirectResult)controller.SetCulture(1036);

            Assert.Equal("/fr-FR/Catalog/CAMPING/camping?page=2", result.Url);
        }

        [Fact]
        public void BackToTheDefaultCultureFromAPageUnderAnotherTheUserIsSentToTheDefaultCulture()
        {
            var shopper = BasketTests.Request(null, "context-back");
            var controller = Controller(shopper);
            controller.SetCulture(1036);

            // The next switch is posted from a French page.
            HttpContext.Current.Request.RequestContext.RouteData.Values["culture"] = "fr-FR";
            // The redirect must still name en-US explicitly as its culture value, even though it
            // is the culture being switched back to.
            var result = (RedirectToRouteResult)controller.SetCulture(1033);

            Assert.Equal("en-US", result.RouteValues["culture"]);
            Assert.Equal(1033, shopper.UserContext.CultureId);
        }

        [Fact]
        public void AnUnavailableCultureOrCountryIsRefusedWithAnErrorAndTheContextKept()
        {
            var shopper = BasketTests.Request(null, "context-refused");
            var controller = Controller(shopper);

            // The refused culture still yields a redirect, under the unchanged en-US culture.
            var result = (RedirectToRouteResult)controller.SetCulture(1031);
            controller.SetCountry(4);

            Assert.Equal("en-US", result.RouteValues["culture"]);
            Assert.Equal(new[] { 1033, 1 }, new[] { shopper.UserContext.CultureId, shopper.UserContext.Location.CountryId });
            // One error per refused switch, in the order of the calls.
            Assert.Equal(new[] { NotificationType.Error, NotificationType.Error }, shopper.Notifier.Notifications.Select(n => n.Type).ToArray());
        }
    }
}
