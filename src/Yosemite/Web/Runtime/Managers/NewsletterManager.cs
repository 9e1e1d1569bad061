/*
 * Gives the web layer the remote newsletter service's list, subscription and email-update
 * operations, passing every argument and result through unchanged. The two subscribe methods read
 * HttpContext.Current.Request.UserHostName to fill the service's ip parameter, so they must run
 * inside an HTTP request. The other methods do not read the request.
 */
using System.Collections.Generic;
using System.Web;
using Melreza.WebStore.Client.Melreza_WebStore_Extensions_Newsletter;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers
{
    /// <summary>
    /// Passes newsletter calls through to the remote service, adding the caller's host to sign-ups.
    /// It serves several lists, so it does not implement the single-list INewsletterManager.
    /// </summary>
    public class NewsletterManager
    {
        /// <summary>
        /// Supplied by the caller; this is the only state the class holds.
        /// </summary>
        private readonly NewsletterService _newsletterService;

        public NewsletterManager(NewsletterService newsletterService)
        {
            _newsletterService = newsletterService;
        }

        public Dictionary<string, string> GetLists()
        {
            return _newsletterService.GetLists();
        }

        public Dictionary<string, string> GetSubscriberLists(string emailAddress)
        {
            return _newsletterService.GetSubscriberLists(emailAddress);
        }

        public bool IsSubscribed(string list, string emailAddress)
        {
            return _newsletterService.IsSubscribed(list, emailAddress);
        }

        public Dictionary<string, bool> ListsSubscribed(string[] lists, string emailAddress)
        {
            return _newsletterService.ListsSubscribed(lists, emailAddress);
        }

        /// <summary>
        /// UserHostName fills the service's ip argument. With no current HTTP request,
        /// HttpContext.Current is null and this line throws before the service is called.
        /// </summary>
        public SubscriptionStatus Subscribe(string list, string emailAddress, string firstName, string lastName)
        {
            return _newsletterService.Subscribe(list, emailAddress, firstName, lastName,
                                                 HttpContext.Current.Request.UserHostName);
        }

        public Dictionary<string, SubscriptionStatus> SubscribeToLists(string[] lists, string emailAddress,
                                                                        string firstName, string lastName)
        {
            return _newsletterService.SubscribeToLists(lists, emailAddress, firstName, lastName,
                                                        HttpContext.Current.Request.UserHostName);
        }

        public UnsubscriptionStatus Unsubscribe(string list, string emailAddress)
        {
            return _newsletterService.Unsubscribe(list, emailAddress);
        }

        public Dictionary<string, UnsubscriptionStatus> UnsubscribeToLists(string[] lists, string emailAddress)
        {
            return _newsletterService.UnsubscribeToLists(lists, emailAddress);
        }

        /// <summary>
        /// Forwards to the service's UpdateSubscriberEmail under a shorter name and returns its
        /// dictionary of UpdatingStatus values exactly as received.
        /// </summary>
        public Dictionary<string, UpdatingStatus> UpdateSubscriber(string oldEmailAddress, string newEmailAddress, string firstName, string lastName)
        {
            return _newsletterService.UpdateSubscriberEmail(oldEmailAddress, newEmailAddress, firstName, lastName);
        }
    }
}
