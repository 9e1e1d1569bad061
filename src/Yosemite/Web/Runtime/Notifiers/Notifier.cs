/*
 * Keeps a per-user list of notifications in the user context under a fixed key. Notify formats a
 * message and appends it, Notifications exposes the list read-only, and Clear empties it and
 * removes the stored list.
 */
namespace Melreza.WebStore.Yosemite.Web.Runtime.Notifiers
{
    using System.Collections.Generic;
    using Melreza.WebStore.Yosemite.Web.Runtime.Notifier;
    using Melreza.WebStore.Yosemite.Web.Runtime.UserContext;

    public class Notifier : INotifier
    {
        private const string NotificationsUserContextKey = "Notifications";

        private readonly IUserContext _userContext;

        private List<Notification> _notifications
        {
            get
            {
                // The factory creates and stores an empty list on first access, so readers never
                // get null.
                return _userContext.Get<List<Notification>>(Notifier.NotificationsUserContextKey, () => new List<Notification>());
            }
        }
        
        public IReadOnlyCollection<Notification> Notifications
        {
            get
            {
                // AsReadOnly wraps the live list, so notifications added later show through the
                // returned collection.
                return _notifications.AsReadOnly();
            }
        }

        public Notifier(IUserContext userContext)
        {
            _userContext = userContext;
        }

        public void Notify(NotificationType type, string message, params object[] values)
        {
            // string.Format throws when the message refers to more placeholders than values
            // supplies.
            _notifications.Add(new Notification(type, string.Format(message, values)));
        }

        public void Clear()
        {
            _notifications.Clear();
            // Storing null makes the next access create a fresh list through the factory.
            _userContext.Set<List<Notification>>(Notifier.NotificationsUserContextKey, null);
        }
    }
}
