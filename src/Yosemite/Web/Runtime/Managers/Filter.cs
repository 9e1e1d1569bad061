#pragma warning disable 1591

using System.Linq;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers {
    
    /// <summary>
    /// Filter
    /// </summary>
    public abstract class Filter {
        
        private Melreza.WebStore.Yosemite.Web.Runtime.Cache.Key _primaryFilterCacheKey;
        
        private Melreza.WebStore.Yosemite.Web.Runtime.Cache.ICacheManager _cacheManager;
        
        /// <summary>
        /// Code
        /// </summary>
        public abstract string Code {
            get;
        }
        
        /// <summary>
        /// GetModel
        /// </summary>
        protected abstract object GetModel(System.Linq.IQueryable<Melreza.WebStore.Client.ReferenceProduct> targetProducts);
        
        /// <summary>
        /// IsApplicable
        /// </summary>
        public abstract bool IsApplicable();
        
        /// <summary>
        /// SetValue
        /// </summary>
        public abstract void SetValue(object raw);
        
        /// <summary>
        /// GetCondition
        /// </summary>
        public abstract System.Linq.Expressions.Expression<System.Func<Melreza.WebStore.Client.ReferenceProduct, bool>> GetCondition();
        
        /// <summary>
        /// GetOrAdd
        /// </summary>
        protected T GetOrAdd<T>(System.Func<T> create, string name) {
            // The cache key sequence is "Filter", then the subclass keys (which include the
            // primary filter key), then name. Changing the order or contents invalidates or
            // collides existing entries.
            System.Collections.Generic.List<Melreza.WebStore.Yosemite.Web.Runtime.Cache.Key> keys = new System.Collections.Generic.List<Melreza.WebStore.Yosemite.Web.Runtime.Cache.Key> {
                    new Melreza.WebStore.Yosemite.Web.Runtime.Cache.Key("Filter")};
            keys.AddRange(this.GetCacheKeys(this._primaryFilterCacheKey));
            keys.Add(new Melreza.WebStore.Yosemite.Web.Runtime.Cache.Key(name));
            // Filter models vary by culture, currency and location, so each combination is cached
            // separately.
            return this._cacheManager.GetOrAdd<T>((Melreza.WebStore.Yosemite.Web.Runtime.Cache.Dependency.Culture | Melreza.WebStore.Yosemite.Web.Runtime.Cache.Dependency.Currency | Melreza.WebStore.Yosemite.Web.Runtime.Cache.Dependency.Location), create, keys.ToArray());
        }
        
        /// <summary>
        /// Get values used to build the model
        /// </summary>
        public abstract System.Collections.Generic.IEnumerable<Melreza.WebStore.Yosemite.Web.Runtime.Cache.Key> GetCacheKeys(Melreza.WebStore.Yosemite.Web.Runtime.Cache.Key primaryFilterCacheKey);
        
        /// <summary>
        /// <para>Get the model for the specified filter</para>
        /// </summary>
        /// <remarks>
        /// <para>Since build depends on the name and the value of the primary filter, use it in addition to the one of the filter to build cache keys.</para>
        /// </remarks>
        public object GetModel(Melreza.WebStore.Yosemite.Web.Runtime.Cache.Key primaryFilterCachekey, System.Linq.IQueryable<Melreza.WebStore.Client.ReferenceProduct> targetProducts) {
            // The primary key is stored before the abstract GetModel runs because GetOrAdd reads
            // it while building cache keys. The shared field makes concurrent calls on one Filter
            // instance interfere with each other.
            this._primaryFilterCacheKey = primaryFilterCachekey;
            return this.GetModel(targetProducts);
        }

        public Filter(Melreza.WebStore.Yosemite.Web.Runtime.Cache.ICacheManager cacheManager)
        {
            this._cacheManager = cacheManager;
        }
    }
}
