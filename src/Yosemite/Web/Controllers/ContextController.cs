using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Melreza.WebStore.Yosemite.Web.Runtime.Configuration;
using Melreza.WebStore.Yosemite.Web.Runtime.Managers;
using Melreza.WebStore.Yosemite.Web.Runtime.Notifier;

namespace Melreza.WebStore.Yosemite.Web.Controllers
{
    /// <summary>
    /// Switches the user's culture, country or currency, then sends the user back to the page he came from.
    /// </summary>
    public class ContextController : BaseController
    {
        private readonly IUserContextManager _userContextManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="ContextController" /> class.
        /// </summary>
        /// <param name="userContextManager">The user context manager.</param>
        /// <param name="notifier">The notifier.</param>
        /// <param name="yosemiteConfiguration">The configuration.</param>
        public ContextController(IUserContextManager userContextManager, INotifier notifier, YosemiteConfiguration yosemiteConfiguration)
            : base(userContextManager, notifier, yosemiteConfiguration)
        {
            _userContextManager = userContextManager;
        }

        /// <summary>
        /// Switches the culture. An unavailable culture is notified by the user context manager.
        /// </summary>
        /// <param name="langId">The LCID of the culture.</param>
        [HttpPost]
        public ActionResult SetCulture(int langId)
        {
            _userContextManager.SetCulture(langId);
            return RedirectBack();
        }

        /// <summary>
        /// Switches the country, which may bring its currency and culture.
        /// </summary>
        /// <param name="countryID">The country identifier.</param>
        [HttpPost]
        public ActionResult SetCountry(int countryID)
        {
            _userContextManager.SetLocation(countryID);
            return RedirectBack();
        }

        /// <summary>
        /// Switches the currency.
        /// </summary>
        /// <param name="currencyID">The currency identifier.</param>
        [HttpPost]
        public ActionResult SetCurrency(int currencyID)
        {
            _userContextManager.SetCurrency(currencyID);
            return RedirectBack();
        }

        /// <summary>
        /// Redirects to the referring page, or to the home page, under the culture now in force: the culture segment
        /// of a URL decides the culture whenever the user's context holds the store's defaults.
        /// </summary>
        private ActionResult RedirectBack()
        {
            // The culture of the URL this was posted to no longer counts: the context now holds the user's choice.
            Request.RequestContext.RouteData.Values.Remove("culture");
            var culture = _userContextManager.StoreContext.AvailableCultures.Where(ac => ac.LCID == _userContextManager.CultureId).Select(ac => ac.NetName).FirstOrDefault();
            var referrer = Request.UrlReferrer;
            var routeData = referrer == null ? null : Url.RouteCollection.GetRouteData(new ReferrerContext(referrer));
            if (routeData == null)
            {
                return RedirectToAction("Index", "Home", new { culture });
            }

            var routeValues = new RouteValueDictionary(routeData.Values);
            if (routeValues.ContainsKey("culture"))
            {
                routeValues["culture"] = culture;
            }
            return Redirect(Url.RouteUrl(routeValues) + referrer.Query);
        }

        /// <summary>
        /// The referring page's request, as far as routes read it.
        /// </summary>
        private class ReferrerContext : HttpContextBase
        {
            private readonly HttpRequestBase _request;

            public ReferrerContext(Uri referrer)
            {
                _request = new ReferrerRequest(referrer);
            }

            public override HttpRequestBase Request
            {
                get { return _request; }
            }

            private class ReferrerRequest : HttpRequestBase
            {
                private readonly Uri _referrer;

                public ReferrerRequest(Uri referrer)
                {
                    _referrer = referrer;
                }

                public override string AppRelativeCurrentExecutionFilePath
                {
                    get { return VirtualPathUtility.ToAppRelative(HttpUtility.UrlDecode(_referrer.AbsolutePath)); }
                }

                public override string PathInfo
                {
                    get { return string.Empty; }
                }
            }
        }
    }
}
