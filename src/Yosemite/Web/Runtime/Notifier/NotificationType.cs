namespace Melreza.WebStore.Yosemite.Web.Runtime.Notifier
{
    /// <summary>
    /// A list of Notification types
    /// </summary>
    public enum NotificationType
    {
        /// <summary>
        /// Implicit values 0 to 4 follow declaration order, so inserting a member renumbers later
        /// ones.
        /// </summary>
        Confirmation, Error, Warning, Information, Debug
    }
}
