namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers
{
    /// <summary>
    /// Newsletter subscription status
    /// </summary>
    public enum NewsletterSubscriptionStatus
    {
        /// <summary>
        /// Values are explicit, so reordering members keeps their numbers.
        /// </summary>
        OK = 0,
        Error = 1,
        AlreadySubscribed = 2
    }
}
