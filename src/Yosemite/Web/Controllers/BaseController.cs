using System.Linq;
using System.Web;
using System.Web.Mvc;
using Melreza.WebStore.Yosemite.Web.Runtime.Configuration;
using Melreza.WebStore.Yosemite.Web.Runtime.Managers;
using Melreza.WebStore.Yosemite.Web.Runtime.Notifier;

namespace Melreza.WebStore.Yosemite.Web.Controllers
{
    /// <summary>
    /// Base of the site's controllers: the JavaScript replies of the ajax forms.
    /// </summary>
    public abstract class BaseController : Controller
    {
        private readonly INotifier _notifier;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseController" /> class.
        /// </summary>
        /// <param name="userContextManager">The user context manager.</param>
        /// <param name="notifier">The notifier.</param>
        /// <param name="yosemiteConfiguration">The configuration.</param>
        protected BaseController(IUserContextManager userContextManager, INotifier notifier, YosemiteConfiguration yosemiteConfiguration)
        {
            _notifier = notifier;
        }

        /// <summary>
        /// Sends the browser to the given URL. The notifications stay in the user context and show on that page.
        /// </summary>
        /// <param name="url">The URL.</param>
        /// <returns>The script.</returns>
        protected ActionResult JavascriptRedirect(string url)
        {
            return JavaScript(string.Format("window.location.href = {0};", HttpUtility.JavaScriptStringEncode(url, true)));
        }

        /// <summary>
        /// Sends the browser to the given action.
        /// </summary>
        protected ActionResult JavascriptRedirect(string action, string controller)
        {
            return JavascriptRedirect(Url.Action(action, controller));
        }

        /// <summary>
        /// Sends the browser to the given action with route values.
        /// </summary>
        protected ActionResult JavascriptRedirect(string action, string controller, object routeValues)
        {
            return JavascriptRedirect(Url.Action(action, controller, routeValues));
        }

        /// <summary>
        /// Reports the virtual page to analytics, when there is one, then sends the browser to the given URL.
        /// </summary>
        /// <param name="trackUrl">The virtual page URL.</param>
        /// <param name="url">The URL.</param>
        /// <returns>The script.</returns>
        protected ActionResult JavascriptTrackAndRedirect(string trackUrl, string url)
        {
            var track = string.IsNullOrEmpty(trackUrl) ? string.Empty : string.Format("Yosemite.tracker.trackPage({0});", HttpUtility.JavaScriptStringEncode(trackUrl, true));
            return JavaScript(string.Format("{0}window.location.href = {1};", track, HttpUtility.JavaScriptStringEncode(url, true)));
        }

        /// <summary>
        /// Shows the notifications on the current page.
        /// </summary>
        /// <returns>The script.</returns>
        protected ActionResult JavascriptNotifications()
        {
            return JavascriptWithNotifications(string.Empty);
        }

        /// <summary>
        /// Shows the notifications on the current page, each through <c>Yosemite.notify(type, message)</c>, then runs the
        /// given script. The notifications are delivered, so they are cleared.
        /// </summary>
        /// <param name="js">The script to run after.</param>
        /// <returns>The script.</returns>
        protected ActionResult JavascriptWithNotifications(string js)
        {
            var notifications = string.Concat(_notifier.Notifications.Select(n => string.Format("Yosemite.notify({0}, {1});", HttpUtility.JavaScriptStringEncode(n.Type.ToString(), true), HttpUtility.JavaScriptStringEncode(n.Message, true))));
            _notifier.Clear();
            return JavaScript(notifications + js);
        }
    }
}
