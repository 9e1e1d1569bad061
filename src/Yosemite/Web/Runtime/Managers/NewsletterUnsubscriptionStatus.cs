namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers
{
    /// <summary>
    /// Newsletter unsubscription status
    /// </summary>
    public enum NewsletterUnsubscriptionStatus
    {
        /// <summary>
        /// UnknownEmailAddress is 2 here; AlreadySubscribed is 2 in the subscription enum.
        /// </summary>
        OK = 0,
        Error = 1,
        UnknownEmailAddress = 2
    }
}
