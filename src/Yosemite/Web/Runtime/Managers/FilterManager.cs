/*
 * Builds the filters offered for a set of products and hands back filter models, tied together by
 * a shared primary filter cache key. SetPrimaryFilterCacheKey stores that key, GetModel passes it
 * to the filter, and GetDynamicFilters puts it into the cache key of the product type codes.
 * GetDynamicFilters reads the type codes of the products, loads the filterable attributes of each
 * type from the catalog client, merges them by code and turns each into a filter of its attribute
 * type. Every lookup goes through the injected cache manager under keys that begin with
 * "FilterManager".
 */
#pragma warning disable 1591

using System.Linq;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers {
    
    /// <summary>
    /// FilterManager
    /// </summary>
    public class FilterManager : IFilterManager {
        
        /// <summary>
        /// Null until SetPrimaryFilterCacheKey is called, and until then that null is what GetModel
        /// and the product type code cache key receive.
        /// </summary>
        private Melreza.WebStore.Yosemite.Web.Runtime.Cache.Key _primaryFilterCacheKey;

        private readonly Melreza.WebStore.Yosemite.Web.Runtime.Cache.ICacheManager _cacheManager;
        
        private readonly IUserContextManager _userContextManager;
        
        private readonly Melreza.WebStore.Client.ICatalogServiceClient _catalogServiceClient;
        
        /// <summary>
        /// Uses culture, currency and location as the cache dependencies when the caller names
        /// none.
        /// </summary>
        private T GetOrAdd<T>(System.Func<T> create, string name, params Melreza.WebStore.Yosemite.Web.Runtime.Cache.Key[] keys) {
            return this.GetOrAdd<T>((Melreza.WebStore.Yosemite.Web.Runtime.Cache.Dependency.Culture | Melreza.WebStore.Yosemite.Web.Runtime.Cache.Dependency.Currency | Melreza.WebStore.Yosemite.Web.Runtime.Cache.Dependency.Location), create, name, keys);
        }
        
        /// <summary>
        /// Puts "FilterManager" and the entry name ahead of the caller's keys: name "Attributes"
        /// with key "shoe" gives the keys FilterManager, Attributes, shoe.
        /// </summary>
        private T GetOrAdd<T>(Melreza.WebStore.Yosemite.Web.Runtime.Cache.Dependency dependencies, System.Func<T> create, string name, params Melreza.WebStore.Yosemite.Web.Runtime.Cache.Key[] keys) {
            return this._cacheManager.GetOrAdd<T>(dependencies, create, System.Linq.Enumerable.ToArray<Melreza.WebStore.Yosemite.Web.Runtime.Cache.Key>(System.Linq.Enumerable.Concat<Melreza.WebStore.Yosemite.Web.Runtime.Cache.Key>(new Melreza.WebStore.Yosemite.Web.Runtime.Cache.Key[] {
                            new Melreza.WebStore.Yosemite.Web.Runtime.Cache.Key("FilterManager"),
                            new Melreza.WebStore.Yosemite.Web.Runtime.Cache.Key(name)}, keys)));
        }
        
        public FilterManager(Melreza.WebStore.Yosemite.Web.Runtime.Cache.ICacheManager cacheManager, IUserContextManager userContextManager, Melreza.WebStore.Client.ICatalogServiceClient catalogServiceClient) {
            this._cacheManager = cacheManager;
            this._userContextManager = userContextManager;
            this._catalogServiceClient = catalogServiceClient;
        }
        
        /// <summary>
        /// <para>Get the model for the specified filter</para>
        /// </summary>
        public object GetModel(Filter filter, System.Linq.IQueryable<Melreza.WebStore.Client.ReferenceProduct> targetProducts) {
            return filter.GetModel(this._primaryFilterCacheKey, targetProducts);
        }
        
        /// <summary>
        /// GetDynamicFilters
        /// </summary>
        public System.Collections.Generic.IEnumerable<Filter> GetDynamicFilters(System.Linq.IQueryable<Melreza.WebStore.Client.ReferenceProduct> targetProducts) {
            // As an iterator, the method runs from here only when the result is enumerated, so the
            // primary key in the field at that moment is the one used. The products are not part
            // of the cache key, so only that primary key tells one product set's codes from
            // another's; culture is left out of the dependencies. A product without its own type
            // code takes its VariableProduct's code.
            System.Collections.Generic.IEnumerable<string> productTypeCodes = this.GetOrAdd<System.Collections.Generic.IEnumerable<string>>((Melreza.WebStore.Yosemite.Web.Runtime.Cache.Dependency.Currency | Melreza.WebStore.Yosemite.Web.Runtime.Cache.Dependency.Location), () => targetProducts
                        .Select(tp => tp.ProductTypeCode ?? (tp as Melreza.WebStore.Client.VariantProduct).VariableProduct.ProductTypeCode)
                        .Distinct()
                        .ToArray(), "ProductTypeCodes", this._primaryFilterCacheKey);
            System.Collections.Generic.List<Melreza.WebStore.Client.Attribute> attributes = new System.Collections.Generic.List<Melreza.WebStore.Client.Attribute>();
            foreach (string productTypeCode in productTypeCodes) {
                // Keeps the filterable attributes of the type and, where several share a code, the
                // first of each group; cached per type code with the default dependencies, apart
                // from the primary key.
                System.Collections.Generic.IEnumerable<Melreza.WebStore.Client.Attribute> baseResults = this.GetOrAdd<System.Collections.Generic.IEnumerable<Melreza.WebStore.Client.Attribute>>(() => this._catalogServiceClient.Attributes
                            .Where(a => a.ProductTypeCode == productTypeCode && a.AllowFilter)
                            .GroupBy(a => a.Code)
                            .Select(g => g.FirstOrDefault())
                            .ToArray(), "Attributes", new Melreza.WebStore.Yosemite.Web.Runtime.Cache.Key(productTypeCode));
                // An attribute whose code, ignoring case, is already listed is skipped, so when
                // two product types both have "Color" the one from the type code enumerated first
                // is kept.
                attributes.AddRange(baseResults.Where(fa => !attributes.Any(a => string.Equals(a.Code, fa.Code, System.StringComparison.OrdinalIgnoreCase))));
            }
            // OrderBy is stable, so attributes with equal Order keep their merge order.
            foreach (Melreza.WebStore.Client.Attribute attribute in attributes.OrderBy(a => a.Order)) {
                // Type codes are matched ignoring case, and an attribute of any other type code
                // yields no filter.
                if ("boolean".Equals(attribute.AttributeTypeCode, System.StringComparison.OrdinalIgnoreCase)) {
                    yield return new Filters.BooleanFilter(this._cacheManager, this._catalogServiceClient, attribute);
                }
                else if ("datetime".Equals(attribute.AttributeTypeCode, System.StringComparison.OrdinalIgnoreCase)) {
                    yield return new Filters.DateTimeFilter(this._cacheManager, this._catalogServiceClient, attribute);
                }
                else if ("decimal".Equals(attribute.AttributeTypeCode, System.StringComparison.OrdinalIgnoreCase)) {
                    yield return new Filters.DecimalFilter(this._cacheManager, this._catalogServiceClient, attribute);
                }
                else if ("integer".Equals(attribute.AttributeTypeCode, System.StringComparison.OrdinalIgnoreCase)) {
                    yield return new Filters.IntegerFilter(this._cacheManager, this._catalogServiceClient, attribute);
                }
                else if ("list".Equals(attribute.AttributeTypeCode, System.StringComparison.OrdinalIgnoreCase)) {
                    yield return new Filters.ListFilter(this._cacheManager, this._catalogServiceClient, attribute);
                }
                else if ("string".Equals(attribute.AttributeTypeCode, System.StringComparison.OrdinalIgnoreCase)) {
                    yield return new Filters.StringFilter(this._cacheManager, this._catalogServiceClient, attribute);
                }
            }
        }
        
        /// <summary>
        /// <para>Set the key to use to choose a specific instance of a primary filter that was persisted to be used as canditate for the cache key</para>
        /// </summary>
        public void SetPrimaryFilterCacheKey(Melreza.WebStore.Yosemite.Web.Runtime.Cache.Key primaryFilterCacheKey) {
            // The key stays on this instance and is used by every later GetModel call and
            // GetDynamicFilters enumeration.
            this._primaryFilterCacheKey = primaryFilterCacheKey;
        }
    }
}
