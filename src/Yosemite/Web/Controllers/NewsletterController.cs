/*
 * Handles newsletter subscription both for signed-in members and for an email form. The Newsletter
 * child action shows whether the current member's email is subscribed. The two authorized GET
 * actions subscribe or unsubscribe that email, using the member's profile names, and then redirect
 * to the account page. The POST action works from a submitted email and answers with JavaScript.
 * Every result from INewsletterManager is mapped by a GetNotificationDetails overload to a
 * notification type and message and sent through INotifier; a status outside the handled cases
 * throws NotSupportedException.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using Melreza.WebStore.Client.Web.Security;
using Melreza.WebStore.Yosemite.Web.Models.Account;
using Melreza.WebStore.Yosemite.Web.Runtime.Configuration;
using Melreza.WebStore.Yosemite.Web.Runtime.Managers;
using Melreza.WebStore.Yosemite.Web.Runtime.Notifier;
using Melreza.WebStore.Yosemite.Web.Runtime.Web.Mvc;
using NewsletterResources = Melreza.WebStore.Yosemite.Web.Resources.Controllers.NewsletterController;

namespace Melreza.WebStore.Yosemite.Web.Controllers
{
    public class NewsletterController : BaseController
    {
        #region Fields

        private readonly INotifier _notifier;
        private readonly YosemiteConfiguration _yosemiteConfiguration;
        private readonly INewsletterManager _newsletterManager;

        #endregion

        public NewsletterController(YosemiteConfiguration yosemiteConfiguration, IUserContextManager userContextManager, INotifier notifier, INewsletterManager newsletterManager)
            : base(userContextManager, notifier, yosemiteConfiguration)
        {
            _notifier = notifier;
            _yosemiteConfiguration = yosemiteConfiguration;
            _newsletterManager = newsletterManager;
        }
        #region NotificationDetails

        /// <summary>
        /// Pairs a notification type with its message, so both status overloads return one value
        /// that every action passes straight to the notifier.
        /// </summary>
        private class NotificationDetails
        {
            public string Message { get; set; }
            public NotificationType NotificationType { get; set; }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Maps a subscription result: OK becomes a confirmation, Error an error and
        /// AlreadySubscribed an information notice.
        /// </summary>
        private NotificationDetails GetNotificationDetails(NewsletterSubscriptionStatus status)
        {
            var notificationDetails = new NotificationDetails();

            switch (status)
            {
                case NewsletterSubscriptionStatus.OK:
                    notificationDetails.NotificationType = NotificationType.Confirmation;
                    notificationDetails.Message = NewsletterResources.NewsletterConfirmationMessage;
                    break;
                case NewsletterSubscriptionStatus.Error:
                    notificationDetails.NotificationType = NotificationType.Error;
                    notificationDetails.Message = NewsletterResources.NewsletterErrorMessage;
                    break;
                case NewsletterSubscriptionStatus.AlreadySubscribed:
                    notificationDetails.NotificationType = NotificationType.Information;
                    notificationDetails.Message = NewsletterResources.NewsletterAlreadySubscribedMessage;
                    break;
                default:
                    throw new NotSupportedException("Not supported Subscription status");
            }

            return notificationDetails;
        }

        /// <summary>
        /// Counterpart for unsubscription. Here an unknown email address is reported as an error,
        /// and Error reuses the message of the subscription path.
        /// </summary>
        private NotificationDetails GetNotificationDetails(NewsletterUnsubscriptionStatus status)
        {
            var notificationDetails = new NotificationDetails();

            switch (status)
            {
                case NewsletterUnsubscriptionStatus.OK:
                    notificationDetails.NotificationType = NotificationType.Confirmation;
                    notificationDetails.Message = NewsletterResources.NewsletterUnsubscribeConfirmationMessage;
                    break;
                case NewsletterUnsubscriptionStatus.Error:
                    notificationDetails.NotificationType = NotificationType.Error;
                    notificationDetails.Message = NewsletterResources.NewsletterErrorMessage;
                    break;
                case NewsletterUnsubscriptionStatus.UnknownEmailAddress:
                    notificationDetails.NotificationType = NotificationType.Error;
                    notificationDetails.Message = NewsletterResources.NewsletterUnknownEmailAddressMessage;
                    break;
                default:
                    throw new NotSupportedException("Not supported Unsubscription status");
            }

            return notificationDetails;
        }

        #endregion

        #region Actions

        [ChildActionOnly]
        public ActionResult Newsletter()
        {
            var model = new NewsletterViewModel();
            // The assignment both records authentication on the model and decides whether the
            // subscription is looked up.
            if (model.IsAuthenticated = User.Identity.IsAuthenticated)
            {
                // Any failure in the lookup becomes an error notification, and the form still
                // renders with Registered left at its default.
                try
                {
                    var user = (WebStoreMembershipUser) Membership.GetUser();
                    model.Registered = _newsletterManager.IsSubscribed(user.Email);
                }
                catch (Exception e)
                {
                    _notifier.Notify(NotificationType.Error, e.Message);
                }
            }

            return PartialView(model);
        }

        /// <summary>
        /// Requires a signed-in member. The result is reported through the notifier, and the user
        /// is sent to Account/Index instead of getting a view of this action.
        /// </summary>
        [Authorize]
        [HttpGet]
        public ActionResult NewsletterSubscribe()
        {
            var user = (WebStoreMembershipUser)Membership.GetUser();
            var result = _newsletterManager.Subscribe(user.Email, user.Profile.FirstName, user.Profile.LastName);

            var notificationDetails = GetNotificationDetails(result);

            _notifier.Notify(notificationDetails.NotificationType, notificationDetails.Message);

            return RedirectToAction("Index", "Account");
        }

        [Authorize]
        [HttpGet]
        public ActionResult NewsletterUnsubscribe()
        {
            var user = (WebStoreMembershipUser)Membership.GetUser();

            var result = _newsletterManager.Unsubscribe(user.Email);
            var notificationDetails = GetNotificationDetails(result);

            _notifier.Notify(notificationDetails.NotificationType, notificationDetails.Message);

            return RedirectToAction("Index", "Account");
        }

        [HttpPost]
        public ActionResult Newsletter(NewsletterViewModel model)
        {
            // When validation fails, the partial is rendered again with the posted model so its
            // errors can show.
            if (ModelState.IsValid)
            {
                NotificationDetails notificationDetails;
                string analyticsJavaScriptCode;
                // Subscribing chooses the path. Only a subscription sends the tracking event
                // script, and the form supplies no names, so empty strings are passed.
                if (model.Subscribing)
                {
                    analyticsJavaScriptCode = "Yosemite.tracker.trackEvent(null, 'Newsletter', 'Subscription', null, null, false);";
                    var result = _newsletterManager.Subscribe(model.Email, string.Empty, string.Empty);
                    notificationDetails = GetNotificationDetails(result);
                }
                else
                {
                    // Unsubscribing sends no analytics script, so JavascriptWithNotifications
                    // receives an empty string.
                    analyticsJavaScriptCode = string.Empty;
                    var result = _newsletterManager.Unsubscribe(model.Email);
                    notificationDetails = GetNotificationDetails(result);
                }
                _notifier.Notify(notificationDetails.NotificationType, notificationDetails.Message);
                return JavascriptWithNotifications(analyticsJavaScriptCode);
            }
            return PartialView(model);
        }

        #endregion
    }
}
