using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers
{
    /// <summary>
    /// Interface of the Product List Manager
    /// </summary>
    public interface IProductListManager
    {
        /// <summary>
        /// Gets the filters.
        /// </summary>
        List<Filter> Filters { get; }

        /// <summary>
        /// Gets the sort expressions.
        /// </summary>
        List<ProductListManager.SortExpression> SortExpressions { get; }

        /// <summary>
        /// Removes the filter of the specified code.
        /// </summary>
        /// <param name="code">The code of the filter to remove.</param>
        void RemoveFilter(string code);

        /// <summary>
        /// Removes the filters of the specified codes.
        /// </summary>
        /// <param name="codes">The codes of the filters to remove.</param>
        void RemoveFilters(params string[] codes);

        /// <summary>
        /// Removes the sort expression of the specified code.
        /// </summary>
        /// <param name="code">The code of the sort expression to remove.</param>
        void RemoveSortExpression(string code);

        /// <summary>
        /// Removes the sort expressions of the specified codes.
        /// </summary>
        /// <param name="codes">The codes of the sort expressions to remove.</param>
        void RemoveSortExpressions(params string[] codes);

        /// <summary>
        /// Sets the primary filter.
        /// </summary>
        /// <param name="primaryFilter">The primary filter.</param>
        /// <param name="primaryFilterCacheKey">The cache key on the primary filter.</param>
        void SetPrimaryFilter(Expression<Func<Client.ReferenceProduct, bool>> primaryFilter, Cache.Key primaryFilterCacheKey);

        /// <summary>
        /// Builds the product list.
        /// </summary>
        /// <param name="sortExpression">The sort expression.</param>
        /// <param name="sortDirection">The sort direction.</param>
        /// <param name="page">The page number.</param>
        /// <param name="pageSize">The size of the page.</param>
        /// <param name="serializedFilters">The serialized filters.</param>
        /// <param name="filterModels">The filter models.</param>
        /// <param name="sortExpressions">The sort expressions.</param>
        /// <returns>The product list.</returns>
        ProductListManager.ProductList BuildList(string sortExpression, string sortDirection, int? page, int? pageSize, string serializedFilters, out IEnumerable<object> filterModels, out Dictionary<string, string> sortExpressions);
    }
}
