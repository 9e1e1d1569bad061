#pragma warning disable 1591

using System.Linq;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers {
    
    
    /// <summary>
    /// CatalogManager
    /// </summary>
    public partial class CatalogManager : ICatalogManager {
        
        /// <summary>
        /// This holds the state for one price lookup: the owning manager, whose service client is
        /// queried, and the variable product's id.
        /// </summary>
        private sealed class PriceBoundsQuery {
            
            public CatalogManager catalogManager;
            
            public System.Guid productId;
            
            /// <summary>
            /// GetPriceBounds
            /// </summary>
            public PriceBounds GetPriceBounds() {
                // DefaultIfEmpty(0m) makes a variable product with no variants or no prices report
                // Min = Max = 0 rather than fail inside Min/Max. If no VariableProduct has this
                // productId, FirstOrDefault returns null and the next statement throws.
                var bounds = this.catalogManager._catalogServiceClient.Products.OfType<Melreza.WebStore.Client.VariableProduct>()
                    .Where(v => v.ProductId == productId)
                    .Select(v => v.VariantProducts.SelectMany(vp => vp.Prices).Select(p => p.SalePriceIncludingDiscount).DefaultIfEmpty(0m))
                    .Select(p => new { Min = p.Min(), Max = p.Max() })
                    .FirstOrDefault();
                return new PriceBounds {
                            Min = bounds.Min,
                            Max = bounds.Max};
            }
        }
    }
    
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
            // The key pairs the filter's Code with the primary filter key, so a specific filter's
            // model is cached separately for each primary filter value.
            return new Melreza.WebStore.Yosemite.Web.Runtime.Cache.Key[] {
                    new Melreza.WebStore.Yosemite.Web.Runtime.Cache.ValueKey("Specific", this.Code),
                    primaryCachekey};
        }
    }
}
namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers {
    
    /// <summary>
    /// Min and Max are sale prices including discount, 0 when the product has no prices.
    /// </summary>
    public class PriceBounds {
        
        public decimal Min {
            get;
            set;
        }
        
        public decimal Max {
            get;
            set;
        }
    }
    
    /// <summary>
    /// FilterManager
    /// </summary>
    public class FilterManager : IFilterManager {
        
        private Melreza.WebStore.Yosemite.Web.Runtime.Cache.Key _primaryFilterCacheKey;

        private readonly Melreza.WebStore.Yosemite.Web.Runtime.Cache.ICacheManager _cacheManager;
        
        private readonly IUserContextManager _userContextManager;
        
        private readonly Melreza.WebStore.Client.ICatalogServiceClient _catalogServiceClient;
        
        private T GetOrAdd<T>(System.Func<T> create, string name, params Melreza.WebStore.Yosemite.Web.Runtime.Cache.Key[] keys) {
            return this.GetOrAdd<T>((Melreza.WebStore.Yosemite.Web.Runtime.Cache.Dependency.Culture | Melreza.WebStore.Yosemite.Web.Runtime.Cache.Dependency.Currency | Melreza.WebStore.Yosemite.Web.Runtime.Cache.Dependency.Location), create, name, keys);
        }
        
        private T GetOrAdd<T>(Melreza.WebStore.Yosemite.Web.Runtime.Cache.Dependency dependencies, System.Func<T> create, string name, params Melreza.WebStore.Yosemite.Web.Runtime.Cache.Key[] keys) {
            // "FilterManager" and name prefix the caller's keys so these entries cannot collide
            // with those built by Filter.GetOrAdd, which start with "Filter".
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
            // The model depends on the primary key set via SetPrimaryFilterCacheKey. It should be
            // called first; otherwise the filter's cache key carries whatever value was stored
            // before, null at the start.
            object model = filter.GetModel(this._primaryFilterCacheKey, targetProducts);
            return model;
        }
        
        /// <summary>
        /// GetDynamicFilters
        /// </summary>
        public System.Collections.Generic.IEnumerable<Filter> GetDynamicFilters(System.Linq.IQueryable<Melreza.WebStore.Client.ReferenceProduct> targetProducts) {
            // Product type codes are cached per primary filter key with Currency and Location
            // dependencies but not Culture. The key does not include the target products
            // themselves, so two calls with the same primary filter key reuse the first call's
            // codes.
            System.Collections.Generic.IEnumerable<string> productTypeCodes = this.GetOrAdd<System.Collections.Generic.IEnumerable<string>>((Melreza.WebStore.Yosemite.Web.Runtime.Cache.Dependency.Currency | Melreza.WebStore.Yosemite.Web.Runtime.Cache.Dependency.Location), () => targetProducts
                        .Select(tp => tp.ProductTypeCode ?? (tp as Melreza.WebStore.Client.VariantProduct).VariableProduct.ProductTypeCode)
                        .Distinct()
                        .ToArray(), "ProductTypeCodes", this._primaryFilterCacheKey);
            System.Collections.Generic.List<Melreza.WebStore.Client.Attribute> attributes = new System.Collections.Generic.List<Melreza.WebStore.Client.Attribute>();
            foreach (string productTypeCode in productTypeCodes) {
                // Attributes are cached per product type code alone, so this list is shared by
                // every primary filter. GroupBy on Code keeps one attribute per code within a
                // type.
                System.Collections.Generic.IEnumerable<Melreza.WebStore.Client.Attribute> baseResults = this.GetOrAdd<System.Collections.Generic.IEnumerable<Melreza.WebStore.Client.Attribute>>(() => this._catalogServiceClient.Attributes
                            .Where(a => a.ProductTypeCode == productTypeCode && a.AllowFilter)
                            .GroupBy(a => a.Code)
                            .Select(g => g.FirstOrDefault())
                            .ToArray(), "Attributes", new Melreza.WebStore.Yosemite.Web.Runtime.Cache.Key(productTypeCode));
                // Codes are deduplicated across product types ignoring case, so the first product
                // type that yields a code keeps its attribute. Later types with the same code are
                // dropped, even when their Order or AttributeTypeCode differ.
                attributes.AddRange(baseResults.Where(fa => !attributes.Any(a => string.Equals(a.Code, fa.Code, System.StringComparison.OrdinalIgnoreCase))));
            }
            // Display order follows Order across all collected types. An AttributeTypeCode
            // matching none of the six names gets no filter and is skipped silently.
            foreach (Melreza.WebStore.Client.Attribute attribute in attributes.OrderBy(a => a.Order)) {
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
            // This key affects both GetModel and the product type code cache in GetDynamicFilters.
            this._primaryFilterCacheKey = primaryFilterCacheKey;
        }
    }
    
    public class SearchResult {
        
        private System.Collections.Generic.IEnumerable<SearchResult.Item> _items;
        
        public int Total {
            get;
            set;
        }
        
        public System.Collections.Generic.IEnumerable<SearchResult.Item> Items {
            get {
                // Reading Items never returns null. An unset or null list is replaced by an empty
                // sequence and kept.
                if ((_items == null)) {
                    this.Items = System.Linq.Enumerable.Empty<SearchResult.Item>();
                }
                return this._items;
            }
            set {
                this._items = value;
            }
        }
        
        public class Item {
            
            private System.Collections.Generic.Dictionary<string, string> _fields;
            
            public float Score {
                get;
                set;
            }
            
            public System.Collections.Generic.Dictionary<string, string> Fields {
                get {
                    // Fields is created on first read, so callers may add entries without a null
                    // check. Assigning null resets it to a new empty dictionary on the next read.
                    if ((_fields == null)) {
                        this.Fields = new System.Collections.Generic.Dictionary<string, string>();
                    }
                    return this._fields;
                }
                set {
                    this._fields = value;
                }
            }
        }
    }
}
#pragma warning restore 1591
