/*
 * A base for filters whose cache keys combine the filter's own code with the primary filter cache
 * key.
 */
#pragma warning disable 1591

using System.Linq;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers.Filters {
    
    
    /// <summary>
    /// SpecificFilter
    /// </summary>
    public abstract class SpecificFilter : Filter {
        public SpecificFilter(Melreza.WebStore.Yosemite.Web.Runtime.Cache.ICacheManager cacheManager)
            : base (cacheManager) {
        }
        
        /// <summary>
        /// GetCacheKeys
        /// </summary>
        public override System.Collections.Generic.IEnumerable<Melreza.WebStore.Yosemite.Web.Runtime.Cache.Key> GetCacheKeys(Melreza.WebStore.Yosemite.Web.Runtime.Cache.Key primaryCachekey) {
            // Code "color" gives the keys ValueKey("Specific", "color") and then the primary key,
            // so the key list differs from one filter code to another.
            return new Melreza.WebStore.Yosemite.Web.Runtime.Cache.Key[] {
                    new Melreza.WebStore.Yosemite.Web.Runtime.Cache.ValueKey("Specific", this.Code),
                    primaryCachekey};
        }
    }
}
