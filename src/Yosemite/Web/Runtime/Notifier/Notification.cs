namespace Melreza.WebStore.Yosemite.Web.Runtime.Notifier
{
    /// <summary>
    /// Base class for notifications.
    /// </summary>
    public class Notification
    {
        /// <summary>
        /// The text of the notification.
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// The type of the notification.
        /// </summary>
        public NotificationType Type { get; private set; }

        /// <summary>
        /// Create a notification instance.
        /// </summary>
        /// <param name="type">The type of notification.</param>
        /// <param name="message">The text of the notification.</param>
        public Notification(NotificationType type, string message)
        {
            // Both values are set only here; the private setters keep a notification unchanged
            // after construction, and the message is stored as given, including null or empty.
            this.Type = type;
            this.Message = message;
        }
    }
}
