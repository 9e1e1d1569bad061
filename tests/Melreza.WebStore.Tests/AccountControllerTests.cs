/*
 * Drives the account controller through one shopper request at a time. It checks that sign-in and
 * sign-out only ever send the customer to a path on the site, that deleting an account needs a
 * posted form with an anti-forgery token, and that deleting an address lasts. Customers are
 * created through the static Membership API with a fixed test password and security answer.
 * Controller gives the controller the managers of a Shopper from BasketTests.Request, an HTTP
 * method and a URL helper over the site's own routes, so the URLs its actions build can be
 * compared as text.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.Security;
using Melreza.WebStore.Client;
using Melreza.WebStore.Client.Web.Security;
using Melreza.WebStore.Services.Contract.Data.Customer;
using Melreza.WebStore.Yosemite.Web.App_Start;
using Melreza.WebStore.Yosemite.Web.Controllers.Account;
using Melreza.WebStore.Yosemite.Web.Models.Account;
using Melreza.WebStore.Yosemite.Web.Runtime.UserContext;
using Xunit;

namespace Melreza.WebStore.Tests
{
    public class AccountControllerTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so the account setup runs again before each
        /// one.
        /// </summary>
        public AccountControllerTests()
        {
            TestConfig.Accounts();
        }

        private static AccountController Controller(BasketTests.Shopper shopper, string httpMethod = "GET")
        {
            // The controller uses the shopper's own user context, notifier, orders, catalog and
            // basket managers. What it changes is therefore what a later Shopper for the same
            // identity reads back.
            var controller = new AccountController(TestConfig.Yosemite(), shopper.UserContext, shopper.Notifier, new SessionUserContext(new HttpContextWrapper(HttpContext.Current)),
                shopper.Orders, shopper.Catalog, null, shopper.Basket, new StoreServiceClient());
            var routes = new RouteCollection();
            // Routes are registered as the site registers them, so the URL helper builds real site
            // paths.
            RouteConfig.RegisterRoutes(routes);
            var routeData = new RouteData();
            // Generated URLs start with this culture value, as the /en-US/Account fallback in the
            // first test shows.
            routeData.Values["culture"] = "en-US";
            // The HTTP method given here is the one action selection sees. The deletion test
            // relies on GET and POST finding different actions.
            var context = new ControllerContext(new TestHttp.Wrapper(HttpContext.Current, null, httpMethod), routeData, controller);
            controller.ControllerContext = context;
            controller.Url = new UrlHelper(context.RequestContext, routes);
            return controller;
        }

        /// <summary>
        /// Creates a customer whose user name and email are both the given address, and fails the
        /// test unless creation succeeds.
        /// </summary>
        private static void Create(string email)
        {
            MembershipCreateStatus status;
            Membership.CreateUser(email, "secret1", email, "Pet?", "Rex", true, out status);
            Assert.Equal(MembershipCreateStatus.Success, status);
        }

        [Fact]
        public void ASignedInCustomerIsSentToALocalReturnUrlOnlyAndOutOfTheSiteNever()
        {
            Create("fay@example.com");
            // Signing in answers with a script rather than a redirect. The lambda posts the
            // credentials with one return URL and returns the script text, so each case compares
            // the target it navigates to.
            Func<string, string> signIn = returnUrl => ((JavaScriptResult)Controller(BasketTests.Request(null, "sign-in"), "POST")
                .Authentication(new AuthenticationViewModel { Email = "fay@example.com", Password = "secret1", ReturnUrl = returnUrl })).Script;

            // A local path is kept as the target, while an absolute URL to another host is
            // replaced by the account page.
            Assert.Equal("window.location.href = \"/en-US/Catalog/All\";", signIn("/en-US/Catalog/All"));
            Assert.Equal("window.location.href = \"/en-US/Account\";", signIn("http://elsewhere.example/"));

            var logOut = Controller(BasketTests.Request("fay@example.com"));
            Assert.Equal("/en-US/Catalog/All", ((RedirectResult)logOut.LogOut("/en-US/Catalog/All")).Url);
            // A protocol-relative URL also counts as leaving the site. Log-out then falls back to
            // a route to the Home controller instead of a plain redirect.
            Assert.Equal("Home", ((RedirectToRouteResult)logOut.LogOut("//elsewhere.example/")).RouteValues["controller"]);
        }

        [Fact]
        public void AnAccountIsDeletedOnlyByAPostedFormWithItsAntiForgeryToken()
        {
            // The action is looked up through the MVC descriptor, so the selectors on Delete are
            // applied as they are for a request.
            var descriptor = new ReflectedControllerDescriptor(typeof(AccountController));

            // Under GET no Delete action is found at all.
            Assert.Null(descriptor.FindAction(Controller(BasketTests.Request("gus@example.com")).ControllerContext, "Delete"));
            var posted = descriptor.FindAction(Controller(BasketTests.Request("gus@example.com"), "POST").ControllerContext, "Delete");
            // The posted Delete action must carry exactly one anti-forgery validation attribute
            // among its filter attributes.
            Assert.Single(posted.GetFilterAttributes(true).OfType<ValidateAntiForgeryTokenAttribute>());
        }

        [Fact]
        public void ADeletedAddressIsGoneFromTheAccount()
        {
            Create("hal@example.com");
            // The cast expects the configured membership provider to return
            // WebStoreMembershipUser. Save stores the new address before the controller runs.
            var user = (WebStoreMembershipUser)Membership.GetUser("hal@example.com");
            var id = Guid.NewGuid();
            user.Profile.Addresses.Add(new Address { AddressId = id, Line1 = "1 Main St" });
            user.Profile.Save();

            var shopper = BasketTests.Request("hal@example.com");
            // The account is read through a fresh request afterwards, so the address must have
            // been removed from what is stored, not only from the objects in memory.
            Controller(shopper).Address(id, "delete");

            Assert.Empty(BasketTests.Request("hal@example.com").UserContext.User.Profile.Addresses);
        }
    }
}
