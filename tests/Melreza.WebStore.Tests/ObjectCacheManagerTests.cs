/*
 * Checks two points of ObjectCacheManager. The first is which configured cache profile sets an
 * item's expiry policy. The second is how GetOrAdd, Set and Reset decide when the value factory
 * runs again. PolicyCache records the policy passed to Set, so the first test can read it.
 */
using System;
using System.Runtime.Caching;
using Melreza.WebStore.Yosemite.Web.Runtime.Cache;
using Melreza.WebStore.Yosemite.Web.Runtime.Managers;
using Xunit;

namespace Melreza.WebStore.Tests
{
    public class ObjectCacheManagerTests
    {
        /// <summary>A memory cache that shows the policy each item is stored with.</summary>
        private class PolicyCache : MemoryCache
        {
            /// <summary>
            /// Overwritten on every Set. PolicyOf reads it after a single Set, so it holds that one
            /// item's policy.
            /// </summary>
            public CacheItemPolicy LastPolicy;
            public PolicyCache() : base("policies") { }
            public override void Set(string key, object value, CacheItemPolicy policy, string regionName = null)
            {
                LastPolicy = policy;
                base.Set(key, value, policy, regionName);
            }
        }

        /// <summary>
        /// Builds a manager with the given profile names over a fresh PolicyCache, stores one item,
        /// and returns the policy that item was stored with. The user context manager is a Lazy
        /// that yields null.
        /// </summary>
        private static CacheItemPolicy PolicyOf(params string[] cacheProfiles)
        {
            TestHttp.NewContext();
            var cache = new PolicyCache();
            new ObjectCacheManager(TestConfig.Yosemite(), new Lazy<IUserContextManager>(() => null), new ObjectCacheWrapper(() => cache), cacheProfiles).Set("value", "key");
            return cache.LastPolicy;
        }

        [Fact]
        public void ItemsAreKeptUnderTheFirstConfiguredProfileOfTheManagerOrElseTheDefaultOne()
        {
            // unknown is skipped and long is never reached. short, the first name the
            // configuration knows, sets an absolute expiry about a minute ahead. The range allows
            // it to be as little as fifty seconds away by the time it is checked.
            var shortProfile = PolicyOf("unknown", "short", "long");
            Assert.InRange(shortProfile.AbsoluteExpiration, DateTimeOffset.Now.AddSeconds(50), DateTimeOffset.Now.AddMinutes(1));
            Assert.Equal(ObjectCache.NoSlidingExpiration, shortProfile.SlidingExpiration);

            // When no name is known, the default profile applies: a ten-minute sliding expiry and
            // no absolute one.
            var defaultProfile = PolicyOf("unknown");
            Assert.Equal(TimeSpan.FromMinutes(10), defaultProfile.SlidingExpiration);
            Assert.Equal(ObjectCache.InfiniteAbsoluteExpiration, defaultProfile.AbsoluteExpiration);
        }

        [Fact]
        public void AValueIsMadeOncePerKeyReplacedWhenSetAndDroppedByNullOrReset()
        {
            var cache = TestStore.New().Cache;
            int made = 0;
            // made counts the factory calls, so each value's number shows how many times the
            // factory has run.
            Func<string> make = () => "value " + ++made;

            Assert.Equal("value 1", cache.GetOrAdd(make, "key"));
            Assert.Equal("value 1", cache.GetOrAdd(make, "key"));
            // Set replaces the cached value without calling the factory.
            cache.Set("value set", "key");
            Assert.Equal("value set", cache.GetOrAdd(make, "key"));
            // Setting null drops the entry, so the next GetOrAdd runs the factory again.
            cache.Set(null, "key");
            Assert.Equal("value 2", cache.GetOrAdd(make, "key"));
            // Reset drops every entry, so the factory runs a third time.
            cache.Reset();
            Assert.Equal("value 3", cache.GetOrAdd(make, "key"));
        }
    }
}
