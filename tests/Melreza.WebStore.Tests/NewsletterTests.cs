/*
 * Checks that LocalFileNewsletterManager, which keeps subscribers in an XML file, handles one
 * address sent by eight callers at once. Exactly one subscribe and exactly one unsubscribe may
 * succeed. AtOnce releases all the threads together through a barrier, so the calls overlap. New
 * managers over the same file show that each change was persisted and that the address is matched
 * regardless of case.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Melreza.WebStore.Yosemite.Web.Runtime.Managers;
using Xunit;

namespace Melreza.WebStore.Tests
{
    public class NewsletterTests
    {
        /// <summary>Runs the call from eight threads at once and gives back their results.</summary>
        private static T[] AtOnce<T>(Func<T> call)
        {
            var results = new T[8];
            var barrier = new Barrier(results.Length);
            // Each thread writes only its own slot of the array. The barrier holds every thread
            // until all eight have arrived.
            var threads = Enumerable.Range(0, results.Length).Select(i => new Thread(() => { barrier.SignalAndWait(); results[i] = call(); })).ToList();
            threads.ForEach(t => t.Start());
            // Joining every thread before returning makes all eight results visible to the caller.
            threads.ForEach(t => t.Join());
            return results;
        }

        [Fact]
        public void AnAddressSubscribedOrUnsubscribedByManyRequestsAtOnceIsChangedOnce()
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            var manager = new LocalFileNewsletterManager(file);

            var subscriptions = AtOnce(() => manager.Subscribe("joe@example.com", "Joe", "Park"));
            Assert.Equal(1, subscriptions.Count(s => s == NewsletterSubscriptionStatus.OK));
            // A fresh manager reading the same file sees the subscription and changes its address.
            Assert.Equal(NewsletterUpdatingStatus.OK, new LocalFileNewsletterManager(file).UpdateSubscriber("joe@example.com", "joe.park@example.com", "Joe", "Park"));

            manager = new LocalFileNewsletterManager(file);
            var unsubscriptions = AtOnce(() => manager.Unsubscribe("JOE.PARK@example.com"));
            Assert.Equal(1, unsubscriptions.Count(s => s == NewsletterUnsubscriptionStatus.OK));
            // The other seven callers must see the address already gone, not some other failure.
            Assert.All(unsubscriptions.Where(s => s != NewsletterUnsubscriptionStatus.OK), s => Assert.Equal(NewsletterUnsubscriptionStatus.UnknownEmailAddress, s));
            Assert.False(new LocalFileNewsletterManager(file).IsSubscribed("joe.park@example.com"));
        }
    }
}
