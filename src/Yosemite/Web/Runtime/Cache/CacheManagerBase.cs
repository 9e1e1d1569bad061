/*
 * Builds one string cache key from the caller's keys plus optional parts read from the current
 * user context (culture, currency, location), then reads or writes through two abstract primitives
 * that subclasses bind to a store. Every public GetOrAdd and Set overload ends in the form that
 * takes a Dependency and a Key array. String keys are wrapped as plain Key objects first, and
 * overloads without a dependency pass Dependency.None. A user context value is read only when its
 * flag is set in the dependencies. Reset does nothing here, so subclasses that own a store
 * override it.
 */
using Melreza.WebStore.Yosemite.Web.Runtime.Configuration;
using Melreza.WebStore.Yosemite.Web.Runtime.Managers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Cache
{
    public abstract class CacheManagerBase : ICacheManager
    {
        /// <summary>
        /// Joins the three location fields into one value; for example, country 1, region 2 and zip
        /// 75001 become "1|2|75001".
        /// </summary>
        private const string ValueSeparator = "|";

        /// <summary>
        /// User context manager
        /// </summary>
        private readonly Lazy<IUserContextManager> _contextManager;

        /// <summary>
        /// Yosemite settings
        /// </summary>
        private readonly YosemiteConfiguration _yosemiteConfiguration;
   
        /// <summary>
        /// Get the object into cache
        /// </summary>
        /// <param name="cacheKey"></param>
        /// <returns></returns>
        protected abstract object Get(string cacheKey);

        /// <summary>
        /// Set the object into cache
        /// </summary>
        /// <param name="cacheKey"></param>
        /// <param name="value"></param>
        protected abstract void Set(string cacheKey, object value);

        /// <summary>
        /// Get the specific dependency into cache key
        /// </summary>
        /// <param name="dependencies"></param>
        /// <param name="dependency"></param>
        /// <param name="valueAccessor"></param>
        /// <returns></returns>
        private Key GetKeyPart(Dependency dependencies, Dependency dependency, Func<object> valueAccessor)
        {
            // Returning null drops this part, because GetCacheKey filters out nulls, so an unset
            // flag adds nothing to the key.
            if (!dependencies.HasFlag(dependency))
            {
                return null;
            }
            // The enum member name becomes the label, so this part renders through ValueKey as
            // "[Culture:value]" and similar.
            return new ValueKey(Enum.GetName(typeof(Dependency), dependency), valueAccessor());
        }

        /// <summary>
        /// Get the cache key with dependencie
        /// </summary>
        /// <param name="dependencies"></param>
        /// <param name="keys"></param>
        /// <returns></returns>
        private string GetCacheKey(Dependency dependencies, params Cache.Key[] keys)
        {
            // Context parts come first, in the fixed order culture, currency, location, and the
            // caller's keys follow in their given order; the same keys in another order give a
            // different key.
            var allKeys = new Cache.Key[]
            {
                GetKeyPart(dependencies, Dependency.Culture, ()=>_contextManager.Value.CultureId),
                GetKeyPart(dependencies, Dependency.Currency, ()=>_contextManager.Value.CurrencyId),
                GetKeyPart(dependencies, Dependency.Location, ()=>String.Join(ValueSeparator, _contextManager.Value.Location.CountryId,_contextManager.Value.Location.RegionId,_contextManager.Value.Location.ZipCode))
            }.Concat(keys);

            // Parts are concatenated with no separator; for example, the Culture flag with culture
            // 3 and keys "product" and "42" yields "[Culture:3][product][42]".
            return String.Concat(allKeys.Where(k => k != null).Select(k => k.ToString()));
        }

        /// <summary>
        /// Get the specific cache key array into an array of <see cref="Key"/> object 
        /// </summary>
        /// <param name="keys"></param>
        /// <returns></returns>
        private Key[] ToKeys(IEnumerable<string> keys)
        {
            // Each string becomes a plain Key, which renders as "[name]" in the final cache key.
            return keys.Select(k=>new Key(k)).ToArray();
        }

        /// <summary>
        /// The context manager is lazy, so the user context is resolved only when a dependency flag
        /// asks for one of its values.
        /// </summary>
        public CacheManagerBase(YosemiteConfiguration yosemiteConfiguration, Lazy<IUserContextManager> contextManager)
        {
            _contextManager = contextManager;
            _yosemiteConfiguration = yosemiteConfiguration;
        }

        public T GetOrAdd<T>(Func<T> create, params string[] keys)
        {
            return GetOrAdd(Dependency.None, create, ToKeys(keys) );
        }

        public T GetOrAdd<T>(Func<T> create, params Key[] keys)
        {
            return GetOrAdd(Dependency.None, create, keys);
        }

        public T GetOrAdd<T>(Dependency dependencies, Func<T> create, params string[] keys)
        {
            return GetOrAdd(dependencies, create, ToKeys(keys));
        }

        public T GetOrAdd<T>(Dependency dependencies, Func<T> create, params Key[] keys)
        {
            // The key is built the same way as in Set, so a value stored with the same
            // dependencies and keys is found here.
            var cacheKey = GetCacheKey(dependencies, keys);
            var obj = Get(cacheKey);
            // A miss returns null, and null is never a T, so a miss, a stored null and a value of
            // another type all count as not found.
            if (!(obj is T))
            {
                // No lock is taken, so concurrent callers with the same key can each run create,
                // and the last Set stays in the store.
                obj = create();
                Set(cacheKey, obj);
            }
            // The cast applies to either the cached hit or the value create just returned.
            return (T)obj;
        }

        public void Set(object value, params string[] keys)
        {
            Set(value, ToKeys(keys));
        }

        public void Set(object value, params Key[] keys)
        {
            Set(Dependency.None, value, keys);
        }

        public void Set(Dependency dependencies, object value, params string[] keys)
        {
            Set(dependencies, value, ToKeys(keys));
        }

        public void Set(Dependency dependencies, object value, params Key[] keys)
        {
            // The string overloads reach this point through ToKeys, and the overloads without
            // dependencies reach it with Dependency.None.
            string cacheKey = GetCacheKey(dependencies, keys);
            Set(cacheKey, value);
        }

        /// <summary>
        /// The default does nothing; ObjectCacheManager overrides it to replace its cache.
        /// </summary>
        public virtual void Reset()
        {
        }
    }
}
