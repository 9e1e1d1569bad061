/*
 * Runs a weighted substring search over catalog products or categories and returns one page of
 * matches with scores. Search hands a factory to the cache manager's GetOrAdd, together with a key
 * made from a fixed prefix plus the index, query, page index and page size. Inside the factory,
 * the index name picks the products or categories branch. Each branch flags which fields contain
 * the query, turns the flags into a score, keeps only positive scores, counts them for Total, then
 * sorts and slices out the requested page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melreza.WebStore.Client;
using Melreza.WebStore.Yosemite.Web.Runtime.Cache;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers
{
    public class SearchManager: ISearchManager
    {
        /// <summary>
        /// First part of the cache key; the four ValueKeys after it make each index, query and
        /// paging combination a separate key.
        /// </summary>
        private const string CacheKeyPrefix = "Search";

        private readonly ICacheManager _cacheManager;
        private readonly ICatalogServiceClient _catalogServiceClient;

        /// <summary>
        /// Both dependencies are stored as given, with no null checks.
        /// </summary>
        public SearchManager(ICacheManager cacheManager, ICatalogServiceClient catalogServiceClient)
        {
            _cacheManager = cacheManager;
            _catalogServiceClient = catalogServiceClient;
        }

        public SearchResult Search(string index, string query, int pageIndex, int pageSize)
        {
            // The factory reads only the four parameters, and all four are part of the key, so
            // different arguments never share a key.
            return _cacheManager.GetOrAdd(() =>
                {
                    var result = new SearchResult();
                    // The index name is matched ignoring case, so "Products" also selects this
                    // branch; any other value, including null, skips both branches.
                    if ("products".Equals(index, StringComparison.OrdinalIgnoreCase))
                    {
                        var queryResult =
                            (from p in _catalogServiceClient.Products
                             select new
                                 {
                                     // Weights are SKU 200, Name 100, Short 50, Long 25,
                                     // Additional 10, and Brand, Category and Catalog 5 each, so
                                     // the most a product can score is 400; a query found only in
                                     // the name and the brand code scores 105.
                                     p.ProductId,
                                     SKU = (p as ReferenceProduct).SKU.Contains(query) || (p as VariableProduct).Code.Contains(query),
                                     Name = p.Name.Contains(query),
                                     ShortDescription = p.ShortDescription.Contains(query),
                                     LongDescription = p.LongDescription.Contains(query),
                                     AdditionalDescription = p.AdditionalDescription.Contains(query),
                                     Brand = p.Brand.Code.Contains(query),
                                     Category = p.ProductCategories.Any(pc => pc.Category.Name.Contains(query) || pc.Category.ShortDescription.Contains(query) || pc.Category.LongDescription.Contains(query)),
                                     Catalog = p.Catalog.Name.Contains(query)
                                 })
                                .Select(
                                    o =>
                                    new
                                        {
                                            o.ProductId,
                                            Score =
                                      /* SKU     */ (o.SKU? 200: 0)
                                    + /* Name    */ (o.Name? 100: 0)
                                    + /* Short   */ (o.ShortDescription? 50: 0)
                                    + /* Long    */ (o.LongDescription? 25: 0)
                                    + /* Stuff   */ (o.AdditionalDescription? 10: 0)
                                    + /* Brand   */ (o.Brand? 5: 0)
                                    + /* Cat.    */ (o.Category? 5: 0)
                                    + /* CatName */ (o.Catalog? 5: 0)
                                        })
                                .Where(o => o.Score > 0);

                        // Total counts every match across all pages, so the query is run once for
                        // the count and again for the page.
                        result.Total = queryResult.Count();
                        // With no matches, Items is left unset instead of being an empty array.
                        if (result.Total > 0)
                        {
                            // Ties are ordered by ProductId so pages stay consistent; pageIndex
                            // starts at zero, so pageIndex 2 with pageSize 10 skips 20 and takes
                            // matches 21 to 30.
                            var items = queryResult.OrderByDescending(o => o.Score).ThenBy(o => o.ProductId).Skip(pageIndex * pageSize).Take(pageSize).ToArray();
                            // Each item carries only its score and the ProductId as a string under
                            // the "ProductId" field.
                            result.Items = items.Select(i => new SearchResult.Item { Score = i.Score, Fields = new Dictionary<string, string> { { "ProductId", i.ProductId.ToString() } } }).ToArray();
                        }
                    }
                    else if ("categories".Equals(index, StringComparison.OrdinalIgnoreCase))
                    {
                        // Code and Name share one 100-point term, so matching both still adds only
                        // 100; with Short 50, Long 25 and catalog name 25, the most is 200.
                        var queryResult =
                            (from c in _catalogServiceClient.Categories
                             select new
                             {
                                 c.CategoryId,
                                 Code = c.Code.Contains(query),
                                 Name = c.Name.Contains(query),
                                 ShortDescription = c.ShortDescription.Contains(query),
                                 LongDescription = c.LongDescription.Contains(query),
                                 Catalog = c.Catalog.Name.Contains(query)
                             })
                                .Select(
                                    o =>
                                    new
                                        {
                                            o.CategoryId,
                                            Score =
                                            /* Code    */ ((o.Code || o.Name)? 100: 0)
                                    + /* Short   */ (o.ShortDescription? 50: 0)
                                    + /* Long    */ (o.LongDescription? 25: 0)
                                    + /* CatName */ (o.Catalog? 25: 0)
                                        })
                                .Where(o => o.Score > 0);

                        // Same count-then-page pattern as products: Total covers all matching
                        // categories.
                        result.Total = queryResult.Count();
                        if (result.Total > 0)
                        {
                            // Ties are ordered by CategoryId, and pageIndex starts at zero as in
                            // the products branch.
                            var items = queryResult.OrderByDescending(o => o.Score).ThenBy(o => o.CategoryId).Skip(pageIndex * pageSize).Take(pageSize).ToArray();
                            result.Items = items.Select(i => new SearchResult.Item { Score = i.Score, Fields = new Dictionary<string, string> { { "CategoryId", i.CategoryId.ToString() } } }).ToArray();
                        }
                    }
                    // For an unrecognised index this is a SearchResult with Total and Items never
                    // set.
                    return result;
                },
                new Key(CacheKeyPrefix),
                new ValueKey("index", index),
                new ValueKey("query", query),
                new ValueKey("pageIndex", pageIndex),
                new ValueKey("pageSize", pageSize)
            );
        }
    }
}
