using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.ServiceModel;
using Melreza.WebStore.Client;
using Melreza.WebStore.Services.Contract.Faults;
using Melreza.WebStore.Yosemite.Web.Runtime.Cache;
using Melreza.WebStore.Yosemite.Web.Runtime.Configuration;
using CatalogManagerResources = Melreza.WebStore.Yosemite.Web.Resources.Runtime.Managers.CatalogManager;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers
{
    /// <summary>
    /// CatalogManager
    /// </summary>
    public partial class CatalogManager : ICatalogManager
    {
        /// <summary>
        /// QueryCacheKeyName
        /// </summary>
        private const string QueryCacheKeyName = "Catalog";
        private readonly ILogger _logger;
        private readonly ICacheManager _cacheManager;
        private readonly IUserContextManager _userContextManager;
        private readonly ICatalogServiceClient _catalogServiceClient;
        private readonly YosemiteConfiguration _yosemiteConfiguration;
        private bool HasMetadata
        {
            get
            {
                // The probe result is cached under "HasMetadata" with the same culture, currency
                // and location dependencies, so the service is probed once per combination rather
                // than on every query.
                return GetOrAdd(() =>
                {
                    try
                    {
                        // Each OfType query is forced with Any so the service reports a missing
                        // metadata type now; if any one of the six types is missing, the whole
                        // check is false.
                        _catalogServiceClient.Metadatas.OfType<BrandMetadata>().Any();
                        _catalogServiceClient.Metadatas.OfType<BundleMetadata>().Any();
                        _catalogServiceClient.Metadatas.OfType<VariantMetadata>().Any();
                        _catalogServiceClient.Metadatas.OfType<CatalogMetadata>().Any();
                        _catalogServiceClient.Metadatas.OfType<StandardProductMetadata>().Any();
                        _catalogServiceClient.Metadatas.OfType<CatalogCategoryMetadata>().Any();
                        return true;
                    }
                    catch (FaultException<TypeMissing> ex)
                    {
                        // A missing metadata type is an expected configuration, so it is logged at
                        // Info and treated as "no metadata" instead of failing the request.
                        _logger.Log(LogLevel.Info, ex.Message);
                        return false;
                    }
                }, "HasMetadata");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CatalogManager"/> class.
        /// </summary>
        /// <param name="yosemiteConfiguration">The yosemite configuration.</param>
        /// <param name="userContextManager">The user context manager.</param>
        /// <param name="cacheManager">The cache manager.</param>
        /// <param name="catalogServiceClient">The catalog service client.</param>
        /// <param name="logger">The logger</param>
        public CatalogManager(
            YosemiteConfiguration yosemiteConfiguration,
            IUserContextManager userContextManager,
            ICacheManager cacheManager,
            ICatalogServiceClient catalogServiceClient,
            ILogger logger)
        {
            _logger = logger;
            _cacheManager = cacheManager;
            _userContextManager = userContextManager;
            _catalogServiceClient = catalogServiceClient;
            _yosemiteConfiguration = yosemiteConfiguration;
        }

        /// <summary>
        /// Gets the product ids condition.
        /// </summary>
        /// <param name="productIds">The product ids.</param>
        /// <returns>Expression</returns>
        private Expression<Func<BaseProduct, bool>> GetProductIdsCondition(IEnumerable<Guid> productIds)
        {
            Expression condition = null;
            Expression<Func<BaseProduct, Guid>> expr = p => p.ProductId;
            // Duplicates are removed and the sequence is materialized once, so repeated ids do not
            // add redundant Equal terms and the caller's enumerable is not re-enumerated on every
            // Count and ElementAt call.
            productIds = productIds.Distinct().ToArray();
            for (int i = 0; i < productIds.Count(); i++)
            {
                Expression bodyExpr = Expression.Equal(expr.Body, Expression.Constant(productIds.ElementAt(i)));
                // Terms are chained left to right, so ids a, b, c give ((p.ProductId == a) |
                // (p.ProductId == b)) | (p.ProductId == c). With an empty id list condition stays
                // null and Expression.Lambda throws.
                condition = i == 0 ? bodyExpr : Expression.Or(condition, bodyExpr);
            }
            // The lambda reuses the parameter of expr, because expr.Body refers to that exact
            // parameter object.
            Expression<Func<BaseProduct, bool>> finalExpr = Expression.Lambda<Func<BaseProduct, bool>>(condition, expr.Parameters.First());
            return finalExpr;
        }

        /// <summary>
        /// Gets the or add.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="create">The create.</param>
        /// <param name="queryName">Name of the query.</param>
        /// <param name="keys">The keys.</param>
        /// <returns>T</returns>
        private T GetOrAdd<T>(Func<T> create, string queryName, params Key[] keys)
        {
            // Every entry depends on culture, currency and location, so a change in any of them
            // yields a separate cache entry; the query name key comes first so different queries
            // with equal extra keys do not collide.
            return _cacheManager.GetOrAdd(
                Dependency.Culture | Dependency.Currency | Dependency.Location,
                create,
                new ValueKey[] { GetQueryCacheKey(queryName)}.Concat(keys).ToArray());
        }

        /// <summary>
        /// Gets all content items using specified queue
        /// </summary>
        /// <typeparam name="T">Return type</typeparam>
        /// <param name="create">Create function</param>
        /// <param name="queryName">Name of the Service Query</param>
        /// <param name="noContentItems">No Content Items</param>
        /// <param name="keys">Cache Keys</param>
        /// <returns>Specified Result</returns>
        private IEnumerable<T> GetOrAddContentItems<T>(Func<IEnumerable<T>> create, string queryName, out bool noContentItems, params Key[] keys)
        {
            // Collection queries fall back to an empty sequence instead of null when the content
            // type is missing.
            return GetOrAddContentItems(
                create,
                () => Enumerable.Empty<T>(),
                queryName,
                out noContentItems,
                keys);
        }

        /// <summary>
        /// Gets all content items using specified queue
        /// </summary>
        /// <typeparam name="T">Return type</typeparam>
        /// <param name="create">Create function</param>
        /// <param name="queryName">Name of the Service Query</param>
        /// <param name="noContentItems">No Content Items</param>
        /// <param name="keys">Cache Keys</param>
        /// <returns>Specified Result</returns>
        private T GetOrAddContentItems<T>(Func<T> create, string queryName, out bool noContentItems, params Key[] keys)
        {
            // Single-item queries fall back to default(T), which is null for reference types.
            return GetOrAddContentItems(
                create,
                () => default(T),
                queryName,
                out noContentItems,
                keys);
        }

        /// <summary>
        /// Gets all content items using specified queue
        /// </summary>
        /// <typeparam name="T">Return type</typeparam>
        /// <param name="create">Create function</param>
        /// <param name="default">Default function</param>
        /// <param name="queryName">Name of the Service Query</param>
        /// <param name="noContentItems">No Content Items</param>
        /// <param name="keys">Cache Keys</param>
        /// <returns>Specified Result</returns>
        private T GetOrAddContentItems<T>(Func<T> create, Func<T> @default, string queryName, out bool noContentItems, params Key[] keys)
        {
            // The value is cached as object so a NoContentItemResult marker can share the cache
            // slot with real results; a missing content type is therefore remembered and the
            // service is not queried again for it under the same cache dependencies.
            var result = GetOrAdd<object>(
                () =>
                {
                    try
                    {
                        return create();
                    }
                    catch (FaultException<TypeMissing>)
                    {
                        // Only a TypeMissing fault is turned into the marker; any other exception
                        // propagates and nothing is cached for this key.
                        return new NoContentItemResult();
                    }
                },
                queryName,
                keys);

            // The assignment inside the condition always sets noContentItems, cached or not, so
            // callers see the missing-type state even on a cache hit.
            if (noContentItems = result is NoContentItemResult)
                return @default();

            return (T)result;
        }

        /// <summary>
        /// Gets the query cache key.
        /// </summary>
        /// <param name="queryName">Name of the query.</param>
        /// <returns>ValueKey</returns>
        private ValueKey GetQueryCacheKey(string queryName)
        {
            return new ValueKey(QueryCacheKeyName, queryName);
        }

        /// <summary>
        /// Includes the metadata.
        /// </summary>
        /// <typeparam name="TElement">The type of the element.</typeparam>
        /// <typeparam name="TInclude">The type of the include.</typeparam>
        /// <param name="elements">The elements.</param>
        /// <param name="path">The path.</param>
        /// <returns>ServiceQueryable</returns>
        private ServiceQueryable<TElement> IncludeMetadata<TElement, TInclude>(ServiceQueryable<TElement> elements, Expression<Func<TElement, TInclude>> path)
        {
            // Include is skipped when metadata types are absent, because asking the service to
            // include a missing type would fault the whole query.
            if (!HasMetadata)
                return elements;
            return elements.Include(path);
        }

        /// <summary>
        /// Gets the default password questions.
        /// </summary>
        /// <returns>IEnumerable of Password_Question</returns>
        protected virtual IEnumerable<Password_Question> GetDefaultPasswordQuestions()
        {
            // Codes stay fixed while the question texts come from localized resources, so stored
            // answers keep matching across cultures.
            return new[] 
            {
                new Password_Question 
                { 
                    Code = "Question1", 
                    Question = CatalogManagerResources.DefaultPassswordQuestion1 
                },
                new Password_Question 
                {
                    Code = "Question2",
                    Question = CatalogManagerResources.DefaultPassswordQuestion2 
                },           
                new Password_Question 
                {
                    Code = "Question3",
                    Question = CatalogManagerResources.DefaultPassswordQuestion3 
                },  
            };
        }

        /// <summary>
        /// Gets the catalogs.
        /// </summary>
        /// <returns>IEnumerable of Catalog</returns>
        public IEnumerable<Catalog> GetCatalogs()
        {
            return GetOrAdd(
                () => _catalogServiceClient.Catalog.ToArray(),
                "Catalogs");
        }

        /// <summary>
        /// Gets the default catalog.
        /// </summary>
        /// <returns>Catalog</returns>
        public Catalog GetDefaultCatalog()
        {
            // Catalogs are ordered by Name, or by Code when Name is null or empty, so the default
            // catalog is the first in that order; with no catalogs the result is null.
            return GetCatalogs().OrderBy(c => string.IsNullOrEmpty(c.Name) ? c.Code : c.Name).FirstOrDefault();
        }

        /// <summary>
        /// Gets the root categories products.
        /// </summary>
        /// <returns>IEnumerable of BaseProduct</returns>
        public IEnumerable<BaseProduct> GetRootCategoriesProducts()
        {
            // Only the top five category products ordered by the "ProductRecommendation" sort are
            // kept. ToArray runs the service query before Cast and Select, which then run in
            // memory.
            return GetOrAdd(
                () => _catalogServiceClient.Category
                    .CurrentCatalog()
                    .Sort("ProductRecommendation")
                    .Skip(0).Take(5)
                    .ToArray()
                    .Cast<CategoryProduct>()
                    .Select(cp => cp.Product),
                "CategoriesProducts");
        }

        /// <summary>
        /// Gets the home products.
        /// </summary>
        /// <returns>IEnumerable of BaseProduct</returns>
        public IEnumerable<BaseProduct> GetHomeProducts()
        {
            // The catalog id is part of the cache key because the query filters on it; the
            // commercial brand and product count come from configuration and are not in the key.
            return GetOrAdd(
                () =>
                    _catalogServiceClient.CatalogProduct
                        .Where(cp => cp.CatalogId == _userContextManager.CatalogId)
                        .Where(cp => (cp.Product as StandardProduct).Brand.Code == _yosemiteConfiguration.CommercialBrand)
                        .Sort("ProductRecommendation")
                        .Skip(0).Take(_yosemiteConfiguration.DefaultProductCount)
                        .ToArray()
                        .Select(cp => cp.Product),
                "HomeProducts",
                new ValueKey("CatalogId", _userContextManager.CatalogId));
        }

        /// <summary>
        /// Gets the brand.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <returns>Brand</returns>
        public Brand GetBrand(string code)
        {
            // SingleOrDefault returns null for an unknown code and throws if the service returns
            // more than one brand with that code.
            return GetOrAdd(
                () =>
                    _catalogServiceClient.Brand
                        .Where(b => b.Code == code)
                        .SingleOrDefault(),
                "Brand",
                new ValueKey("code", code));
        }

        /// <summary>
        /// Gets the carriers.
        /// </summary>
        /// <returns>IEnumerable of Carrier</returns>
        public IEnumerable<Carrier> GetCarriers()
        {
            return GetOrAdd(
                () => _catalogServiceClient.Carrier.ToArray(),
                "Carriers");
        }

        /// <summary>
        /// Gets the product.
        /// </summary>
        /// <param name="catalogCode">The catalog code.</param>
        /// <param name="sku">The sku.</param>
        /// <returns>ReferenceProduct</returns>
        public ReferenceProduct GetProduct(string catalogCode, string sku)
        {
            // Single throws unless exactly one product in the catalog has the SKU. The catalog
            // code is keyed under the "Catalog" name, next to the "Catalog"/"Product" query key.
            return GetOrAdd(
                () => _catalogServiceClient.Product
                    .Where(p => (p as StandardProduct).Catalogs
                        .Where(c => c.Catalog.Code == catalogCode).Count() > 0)
                        .Where(p => (p as StandardProduct).Skus
                            .Where(s => s.Code == sku).Count() > 0)
                        .Single(),
                "Product",
                new ValueKey(QueryCacheKeyName, catalogCode),
                new ValueKey("SKU", sku));
        }

        /// <summary>
        /// Gets the product.
        /// </summary>
        /// <param name="productId">The product id.</param>
        /// <returns>ReferenceProduct</returns>
        public ReferenceProduct GetProduct(Guid productId)
        {
            // Each Include is added only when metadata types exist, so the returned product may
            // lack metadata on services without them; an unknown id gives null.
            return GetOrAdd(
                () => IncludeMetadata(
                    IncludeMetadata(
                        IncludeMetadata(
                            IncludeMetadata(_catalogServiceClient.Product, p => ((StandardProduct)p).Metadata),
                            p => ((Variant)p).Metadata),
                        p => ((Bundle)p).Metadata),
                    p => ((StandardProduct)p).CategoryRecommendations.AsQueryable().Select(cf => cf.Metadata))
                    .SingleOrDefault(p => p.ProductId == productId),
                "Product",
                new ValueKey("ProductId", productId));
        }
        
        /// <summary>
        /// Gets the cross sell.
        /// </summary>
        /// <param name="productId">The product id.</param>
        /// <returns>IEnumerable of CrossSellingProductLink</returns>
        public IEnumerable<CrossSellingProductLink> GetCrossSell(Guid productId)
        {
            return GetLinkedProducts(productId).OfType<CrossSellingProductLink>().ToList();
        }

        /// <summary>
        /// Gets the up sell.
        /// </summary>
        /// <param name="productId">The product id.</param>
        /// <returns>IEnumerable of UpSellingProductLink</returns>
        public IEnumerable<UpSellingProductLink> GetUpSell(Guid productId)
        {
            return GetLinkedProducts(productId).OfType<UpSellingProductLink>().ToList();
        }

        /// <summary>
        /// Gets the linked products.
        /// </summary>
        /// <param name="productId">The product id.</param>
        /// <returns>IEnumerable of ProductLink</returns>
        public IEnumerable<ProductLink> GetLinkedProducts(Guid productId)
        {
            // Single throws if the id does not match exactly one standard product. Cross-sell and
            // up-sell both filter this one cached list.
            return GetOrAdd(
                () => _catalogServiceClient.Product
                    .OfType<StandardProduct>()
                    .Where(p => p.ProductId == productId)
                    .Select(p => p.LinkedProducts)
                    .Single(),
                "LinkedProducts",
                new ValueKey("Product", productId));
        }

        /// <summary>
        /// Gets the name of the product.
        /// </summary>
        /// <param name="productIds">The product ids.</param>
        /// <returns>Product names</returns>
        public Dictionary<Guid, string> GetProductNames(IEnumerable<Guid> productIds)
        {
            // The cache key joins the ids as given, so the same set in another order or with
            // duplicates is cached separately. A product with no "Title" metadata fails on
            // FirstOrDefault(...).Value if evaluated locally.
            return GetOrAdd(
                () => _catalogServiceClient.Product
                    .Where(GetProductIdsCondition(productIds))
                    .Select(p => new
                    {
                        ProductId = p.ProductId,
                        ProductName = (string)((StandardProduct)p).Metadata.FirstOrDefault(pm => (string)pm.Field == "Title").Value
                    })
                    .ToDictionary(p => p.ProductId, p => p.ProductName),
                "ProductNames",
                new ValueKey("ProductIds", string.Join("|", productIds)));
        }

        /// <summary>
        /// Gets the name of the category.
        /// </summary>
        /// <param name="productIds">The product ids.</param>
        /// <returns>Category names</returns>
        public Dictionary<Guid, string> GetCategoryNames(IEnumerable<Guid> productIds)
        {
            // ToDictionary throws when a product belongs to more than one catalog entry, because
            // the product id would be added twice.
            return GetOrAdd(
                () => _catalogServiceClient.Product
                    .Where(GetProductIdsCondition(productIds))
                    .OfType<StandardProduct>()
                    .Select(p => p.Catalogs.Select(c => new
                    {
                        ProductId = p.ProductId,
                        CategoryName = c.Category.Metadata.FirstOrDefault(cm => (string)cm.Field == "Title").Value
                    }))
                    .SelectMany(c => c)
                    .ToDictionary(p => p.ProductId, p => (string)p.CategoryName),
                "CategoryNames",
                new ValueKey("ProductIds", string.Join("|", productIds)));
        }

        /// <summary>
        /// Gets the reinsurance blocks.
        /// </summary>
        /// <param name="noContentItems">True if no content item found otherwise false</param>
        /// <returns>Reinsurance_Blocks</returns>
        public IEnumerable<Reinsurance_Block> GetReinsuranceBlocks(out bool noContentItems)
        {
            // The noContentItems flag tells callers whether the Reinsurance_Block type is missing,
            // as distinct from it being present but empty.
            return GetOrAddContentItems<Reinsurance_Block>(
                () => _catalogServiceClient.Reinsurance_Block
                    .CurrentCatalog().ToArray(),
                "ReinsuranceBlocks",
                out noContentItems);
        }

        /// <summary>
        /// Gets the home banners.
        /// </summary>
        /// <param name="noContentItems">True if no content item found otherwise false</param>
        /// <returns>IEnumerable of Home_Banner</returns>
        public IEnumerable<Home_Banner> GetHomeBanners(out bool noContentItems)
        {
            return GetOrAddContentItems<Home_Banner>(
                () => _catalogServiceClient.Home_Banner
                    .CurrentCatalog().OrderBy(c => c.Position).ToArray(),
                "HomeBanners",
                out noContentItems);
        }

        /// <summary>
        /// Gets the category banners.
        /// </summary>
        /// <param name="categoryId">The category id.</param>
        /// <param name="noContentItems">True if no content item found otherwise false</param>
        /// <returns>IEnumerable of Category_Banner</returns>
        public IEnumerable<Category_Banner> GetCategoryBanners(Guid categoryId, out bool noContentItems)
        {
            // The category id is part of the cache key so each category keeps its own banner list.
            return GetOrAddContentItems<Category_Banner>(
                () => _catalogServiceClient.Category_Banner
                    .CurrentCatalog().Where(cb => cb.Category.CategoryId == categoryId).OrderBy(c => c.Position).ToArray(),
                "CategoryBanner",
                out noContentItems,
                new ValueKey("CategorydId", categoryId));
        }

        /// <summary>
        /// Gets the password questions.
        /// </summary>
        /// <returns>IEnumerable of Password_Question</returns>
        public IEnumerable<Password_Question> GetPasswordQuestions()
        {
            bool noContentItem;
            var questions = GetOrAddContentItems<Password_Question>(
                () => _catalogServiceClient.Password_Question.ToArray(),
                "Questions",
                out noContentItem);

            // Defaults are used both when the Password_Question type is missing and when it exists
            // but has no entries.
            if (noContentItem || !questions.Any())
                questions = GetDefaultPasswordQuestions();

            return questions;
        }

        /// <summary>
        /// Gets the standard contents.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <param name="noContentItems">No Content Items</param>
        /// <returns>StandardContent</returns>
        public StandardContent GetStandardContent(string code, out bool noContentItems)
        {
            // FirstOrDefault returns null when no content has this code in the current catalog;
            // the same null comes back when the content type is missing, so noContentItems is
            // needed to tell them apart.
            return GetOrAddContentItems(
                () => _catalogServiceClient.Standard_Content.AsQueryable()
                    .CurrentCatalog()
                    .Where(sc => sc.Code == code)
                    .FirstOrDefault(),
                "StandardContents",
                out noContentItems,
                new ValueKey("code", code));
        }

        /// <summary>
        /// Gets the currency.
        /// </summary>
        /// <param name="code">The code.</param>
        /// <returns>Currency</returns>
        public Currency GetCurrency(string code)
        {
            // Single throws when the code matches no currency or several.
            return GetOrAdd(
                () =>
                    _catalogServiceClient.Currency.Where(c => c.Code == code).Single(),
                "Currency",
                new ValueKey("code", code));
        }

        /// <summary>
        /// Gets the currency.
        /// </summary>
        /// <param name="currencyId">The currency id.</param>
        /// <returns>Currency</returns>
        public Currency GetCurrency(int currencyId)
        {
            return GetOrAdd(
                () => _catalogServiceClient.Currency.Where(c => c.CurrencyId == currencyId).Single(),
                "Currency",
                new ValueKey("currencyId", currencyId));
        }

        /// <summary>
        /// Gets the currency code.
        /// </summary>
        /// <param name="currencyId">The currency id.</param>
        /// <returns>Currency Code</returns>
        public string GetCurrencyCode(int currencyId)
        {
            // This cached entry wraps the cached GetCurrency call, so the lookup may be served
            // from either cache entry.
            return GetOrAdd(
                () => GetCurrency(currencyId).Code,
                "CurrencyCode",
                new ValueKey("currencyId", currencyId));
        }

        /// <summary>
        /// Gets the category products counts.
        /// </summary>
        /// <param name="categoryIds">The category ids.</param>
        /// <returns>Dictionary of Guid and Int ( Category ID , Count )</returns>
        public Dictionary<Guid, int> GetCategoryProductsCounts(IEnumerable<Guid> categoryIds)
        {
            return GetOrAdd(
                () =>
                {
                    Dictionary<Guid, int> productCategories = new Dictionary<Guid, int>();

                    // The query starts from an id of Guid.Empty as a seed for Union, so an empty
                    // input list still gives a valid query and an empty dictionary.
                    var categoryQueryResult = _catalogServiceClient.Category.Where(c => c.CategoryId == Guid.Empty);
                    foreach (var cid in categoryIds)
                        categoryQueryResult = categoryQueryResult.Union(_catalogServiceClient.Category.Where(c => c.CategoryId == cid));

                    var query = from c in categoryQueryResult
                                select new
                                {
                                    CategoryId = c.CategoryId,
                                    ProductsCount = c.Products.Count(cp => (string)cp.Product.Metadata.Where(pm => (string)pm.Field == "Visible").Single().Value == "True")
                                };

                    foreach (var result in query)
                        productCategories.Add(result.CategoryId, result.ProductsCount);

                    return productCategories;
                },
                "CategoryProductsCounts",
                categoryIds.Select((cid, i) => new ValueKey(i.ToString(), cid)).ToArray());
        }

        /// <summary>
        /// Gets the price bounds.
        /// </summary>
        /// <param name="productId">The product id.</param>
        /// <returns>PriceBounds</returns>
        public PriceBounds GetPriceBounds(Guid productId)
        {
            // Prices of all bundled standard products are grouped by sale product and folded into
            // one PriceBounds, with Min and Max taken from the prices cast to int. Single throws
            // unless the id matches exactly one bundle.
            return GetOrAdd(
                () => _catalogServiceClient.Product
                    .OfType<Bundle>()
                    .Where(p => p.ProductId == productId)
                    .Select(b => b.Bundles
                        .Select(bsp => bsp.SaleProduct)
                        .ToList()
                        .OfType<StandardProduct>()
                        .Select(sp => sp.Skus)
                        .SelectMany(sku => sku.Select(s => s.Prices))
                        .SelectMany(p => p)
                        .GroupBy(p => p.SaleProduct.ProductId)
                        .Aggregate(
                            new PriceBounds(),
                            (pb, axis) => pb += new { Quantity = axis.Key, Min = axis.Min(g => (int)g.Price), Max = axis.Max(g => (int)g.Price) }))
                    .Single(),
                "PriceBounds",
                new ValueKey("productId", productId));
        }
    }
}
