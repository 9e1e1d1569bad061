using System.Collections.Generic;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Notifier
{
    /// <summary>
    /// Notification manager interface
    /// </summary>
    public interface INotifier
    {
        /// <summary>
        /// Adds a new notification to send to the client after the current request execution
        /// </summary>
        /// <param name="type">Notification type</param>
        /// <param name="message">Message template</param>
        /// <param name="values">Message parameters</param>
        void Notify(NotificationType type, string message, params object[] values);

        /// <summary>
        /// All current notifications
        /// </summary>
        IReadOnlyCollection<Notification> Notifications { get; }

        /// <summary>
        /// Clears all current notifications.
        /// </summary>
        void Clear();
    }
}
