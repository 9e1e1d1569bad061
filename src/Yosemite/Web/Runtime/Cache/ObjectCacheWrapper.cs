/*
 * Holds one ObjectCache made by a factory, and on Reset replaces it and disposes the old instance
 * when that instance is disposable. The constructor calls Reset, so Cache is set from the start.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.Caching;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Cache
{
    public class ObjectCacheWrapper : IObjectCacheWrapper
    {
        private readonly Func<ObjectCache> _objectCacheFactory;
        private ObjectCache _objectCache;

        public ObjectCacheWrapper(Func<ObjectCache> objectCacheFactory)
        {
            _objectCacheFactory = objectCacheFactory;
            Reset();
        }

        public ObjectCache Cache
        {
            get { return _objectCache; }
        }

        public virtual void Reset()
        {
            // The old instance is captured first and disposed only after the new one is assigned,
            // so Cache never hands out the disposed instance after the swap.
            var disposable = _objectCache as IDisposable;
            _objectCache = _objectCacheFactory();
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }
    }
}
