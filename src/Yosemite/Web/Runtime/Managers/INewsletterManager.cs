namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers
{
    /// <summary>
    /// Newsletter manager interface
    /// </summary>
    public interface INewsletterManager
    {
        /// <summary>
        /// Determines wether a user is subscribed to the newsletter
        /// </summary>
        /// <param name="emailAddress">Email address of the user to check for</param>
        /// <returns>True if registered, false if not</returns>
        bool IsSubscribed(string emailAddress);

        /// <summary>
        /// Subscribes a user to the newsletter
        /// </summary>
        /// <param name="emailAddress">Email address of the user to subscribe</param>
        /// <param name="firstName">Firstname of the user to subscribe</param>
        /// <param name="lastName">Lastname of the user to subscribe</param>
        /// <returns>Subscription status</returns>
        NewsletterSubscriptionStatus Subscribe(string emailAddress, string firstName, string lastName);

        /// <summary>
        /// Unsubscribes a user from the newsletter
        /// </summary>
        /// <param name="emailAddress">Email address of the user to unsubscribe</param>
        /// <returns>Unsubscription status</returns>
        NewsletterUnsubscriptionStatus Unsubscribe(string emailAddress);

        /// <summary>
        /// Updates user information
        /// </summary>
        /// <param name="oldEmailAddress">The old email address</param>
        /// <param name="newEmailAddress">The new email address</param>
        /// <param name="firstName">The new first name</param>
        /// <param name="lastName">The new last name</param>
        /// <returns>Update status</returns>
        NewsletterUpdatingStatus UpdateSubscriber(string oldEmailAddress, string newEmailAddress, string firstName, string lastName);
    }
}
