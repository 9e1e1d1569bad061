using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Melreza.WebStore.Yosemite.Web.Controllers;
using Melreza.WebStore.Yosemite.Web.Runtime.Notifier;
using Xunit;

namespace Melreza.WebStore.Tests
{
    public class ContextControllerTests
    {
        private static ContextController Controller(BasketTests.Shopper shopper)
        {
            var controller = new ContextController(shopper.UserContext, shopper.Notifier, TestConfig.Yosemite());
            controller.ControllerContext = new ControllerContext(new HttpContextWrapper(HttpContext.Current), new RouteData(), controller);
            return controller;
        }

        [Fact]
        public void CultureCurrencyAndCountryAreSwitchedAndTheUserIsSentBackUnderTheNewCulture()
        {
            var shopper = BasketTests.Request(null, "context-switch");
            var controller = Controller(shopper);

            var result = (RedirectToRouteResult)controller.SetCulture(1036);
            Assert.Equal(1036, shopper.UserContext.CultureId);
            Assert.Equal(new object[] { "Home", "Index", "fr-FR" }, new[] { result.RouteValues["controller"], result.RouteValues["action"], result.RouteValues["culture"] });

            controller.SetCurrency(2);
            Assert.Equal(new[] { 2, 1036, 1 }, new[] { shopper.UserContext.CurrencyId, shopper.UserContext.CultureId, shopper.UserContext.Location.CountryId });

            controller.SetCountry(3);
            Assert.Equal(3, shopper.UserContext.Location.CountryId);
            Assert.Empty(shopper.Notifier.Notifications);
        }

        [Fact]
        public void BackToTheDefaultCultureFromAPageUnderAnotherTheUserIsSentToTheDefaultCulture()
        {
            var shopper = BasketTests.Request(null, "context-back");
            var controller = Controller(shopper);
            controller.SetCulture(1036);

            // The next switch is posted from a French page.
            HttpContext.Current.Request.RequestContext.RouteData.Values["culture"] = "fr-FR";
            var result = (RedirectToRouteResult)controller.SetCulture(1033);

            Assert.Equal("en-US", result.RouteValues["culture"]);
            Assert.Equal(1033, shopper.UserContext.CultureId);
        }

        [Fact]
        public void AnUnavailableCultureOrCountryIsRefusedWithAnErrorAndTheContextKept()
        {
            var shopper = BasketTests.Request(null, "context-refused");
            var controller = Controller(shopper);

            var result = (RedirectToRouteResult)controller.SetCulture(1031);
            controller.SetCountry(4);

            Assert.Equal("en-US", result.RouteValues["culture"]);
            Assert.Equal(new[] { 1033, 1 }, new[] { shopper.UserContext.CultureId, shopper.UserContext.Location.CountryId });
            Assert.Equal(new[] { NotificationType.Error, NotificationType.Error }, shopper.Notifier.Notifications.Select(n => n.Type).ToArray());
        }
    }
}
