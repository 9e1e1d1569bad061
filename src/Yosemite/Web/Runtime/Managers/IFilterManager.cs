using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Melreza.WebStore.Client;
using Melreza.WebStore.Yosemite.Web.Runtime.Cache;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers
{
    /// <summary>
    /// Interface of the filter manager
    /// </summary>
    public interface IFilterManager
    {
        /// <summary>
        /// Generates the model to populate the given filter.
        /// </summary>
        /// <param name="filter">The filter to generate the model for.</param>
        /// <param name="targetProducts">The initial products targeted by the primary filter.</param>
        /// <returns>The filter model.</returns>
        object GetModel(Filter filter, IQueryable<ReferenceProduct> targetProducts);

        /// <summary>
        /// Gets the dynamic filters.
        /// A dynamic filter is based on product's type attributes and the filter corresponds to the type code.
        /// </summary>
        /// <param name="targetProducts">The initial products targeted by the primary filter.</param>
        /// <returns>The list of dynamic filters.</returns>
        IEnumerable<Filter> GetDynamicFilters(IQueryable<ReferenceProduct> targetProducts);

        /// <summary>
        /// Sets the key used for the cache on the primary filter.
        /// Required only when using caching with a primary filter.
        /// </summary>
        /// <param name="primaryFilterCacheKey">The cache key.</param>
        void SetPrimaryFilterCacheKey(Key primaryFilterCacheKey);
    }
}
