/*
 * Checks Notifier. The message is formatted with its arguments and kept in the session, so a
 * second Notifier over the same HTTP context reads it. Clear then empties the list.
 */
using System.Linq;
using System.Web;
using Melreza.WebStore.Yosemite.Web.Runtime.Notifier;
using Melreza.WebStore.Yosemite.Web.Runtime.Notifiers;
using Melreza.WebStore.Yosemite.Web.Runtime.UserContext;
using Xunit;

namespace Melreza.WebStore.Tests
{
    public class NotifierTests
    {
        [Fact]
        public void NotificationsAreFormattedKeptInTheSessionAndCleared()
        {
            var context = new HttpContextWrapper(TestHttp.NewContext());
            new Notifier(new SessionUserContext(context)).Notify(NotificationType.Error, "{0} is out of stock", "Tent");

            // A new notifier over the same context reads the notification stored by the first.
            var notifier = new Notifier(new SessionUserContext(context));
            Assert.Equal("Tent is out of stock", notifier.Notifications.Single().Message);
            notifier.Clear();
            Assert.Empty(notifier.Notifications);
        }
    }
}
