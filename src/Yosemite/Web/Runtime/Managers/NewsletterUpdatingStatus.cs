namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers
{
    /// <summary>
    /// Newsletter subscriber update status
    /// </summary>
    public enum NewsletterUpdatingStatus
    {
        /// <summary>
        /// AlreadySubscribed is 3 here but 2 in the subscription status, so do not cast between
        /// these enums.
        /// </summary>
        OK = 0,
        Error = 1,
        UnknownEmailAddress = 2,
        AlreadySubscribed = 3
    }
}
