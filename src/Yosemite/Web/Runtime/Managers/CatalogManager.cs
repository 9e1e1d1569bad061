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
            return Expression.Lambda<Func<BaseProduct, bool>>(condition, expr.Parameters.First());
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
                () =>
                {
                    var query = this._catalogServiceClient.Catalogs.Include(cata => cata.Files).Include(cata => cata.Categories.Select(cate => cate.Files)).
                                    Include(cata => cata.Categories.Select(cate => cate.ParentCategoryHierarchies));
                    query = this.IncludeMetadata(query, cata => (cata as ExtendedCatalog).Metadatas);
                    query = this.IncludeMetadata(query, cata => cata.Categories.Select(cate => (cate as ExtendedCategory).Metadatas));

                    return query.Where(c => (!c.StartDate.HasValue || c.StartDate.HasValue && DateTimeOffset.Now >= c.StartDate.Value) && (!c.EndDate.HasValue || c.EndDate.HasValue && DateTimeOffset.Now <= c.EndDate.Value)).ToArray();
                },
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
            // Every catalog product comes with brand, categories, lowest-quantity price and
            // attribute values with their attributes and files already loaded, for both reference
            // and variable products. A variable product's own fields are not loaded here, only its
            // default variant's; the filter keeps a product only when an order-0 category is online
            // under an online parent coded "root".
            return GetOrAdd(
                () => _catalogServiceClient.Products.Include(p => p.Brand)
                    .Include(p => p.ProductCategories)
                    .Include(p => (p as ReferenceProduct).PriceWithLowerQuantity)
                    .Include(p => (p as ReferenceProduct).AttributeValues.Select(av => av.Attribute))
                    .Include(p => (p as ReferenceProduct).AttributeValues.Select(a => a.Files))
                    .Include(p => (p as VariableProduct).DefaultVariantProduct.Brand)
                    .Include(p => (p as VariableProduct).DefaultVariantProduct.PriceWithLowerQuantity)
                    .Include(p => (p as VariableProduct).DefaultVariantProduct.AttributeValues.Select(av => av.Attribute))
                    .Include(p => (p as VariableProduct).DefaultVariantProduct.AttributeValues.Select(av => av.Files))
                    .Where(p => p.ProductCategories.Any(pc => pc.Order == 0 && pc.Product.IsOnline && pc.Category.IsOnline && pc.Category.ParentCategoryHierarchies.Any(pch=> pch.ParentCategory.IsOnline && pch.ParentCategory.Code == "root")))
                    .ToList(),
                "CategoriesProducts");
        }

        /// <summary>
        /// Gets the home products.
        /// </summary>
        /// <returns>IEnumerable of BaseProduct</returns>
        public IEnumerable<BaseProduct> GetHomeProducts()
        {
            // The catalog id is part of the cache key because the query filters on it; the home
            // category and product count come from configuration and are not in the key.
            return GetOrAdd(
                () =>
                    // Eager-loads the product graph so the caller gets brands, attribute files and prices
                    // without further service round trips. The casts reach members that exist only on
                    // reference or variable products, and the variant paths fill the default variant shown
                    // in a variable product's place.
                    _catalogServiceClient.CategoryProducts.Include(p => p.Product.Brand)
                        .Include(p => p.Product.AttributeValues.Select(av => av.Files))
                        .Include(p => p.Product.AttributeValues.Select(av => av.Attribute))
                        .Include(p => (p.Product as ReferenceProduct).PriceWithLowerQuantity)
                        .Include(p => (p.Product as VariableProduct).DefaultVariantProduct.Brand)
                        .Include(p => (p.Product as VariableProduct).DefaultVariantProduct
                            .PriceWithLowerQuantity)
                        .Include(p => (p.Product as VariableProduct).DefaultVariantProduct.AttributeValues
                            .Select(av => av.Files))
                        .Include(
                            p =>
                                (p.Product as VariableProduct).DefaultVariantProduct.AttributeValues.Select(av => av.Attribute))
                        .Where(
                            cp =>
                                cp.Category.Code == _yosemiteConfiguration.HomeCategory &&
                                cp.Category.CatalogId == _userContextManager.CatalogId && cp.Product.IsOnline)
                        .OrderBy(cp => cp.Order)
                        .Take(_yosemiteConfiguration.DefaultProductCount)
                        .ToList()
                        .Select(cp => cp.Product)
                        .ToList(),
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
                    IncludeMetadata(_catalogServiceClient.Brands.Include(b => b.LogoFile), b => (b as ExtendedBrand).Metadatas)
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
                () => _catalogServiceClient.Carriers.Include(c => c.File).ToList(),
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
            // The catalog code is keyed under the "Catalog" name, next to the "Catalog"/"Product"
            // query key.
            return GetOrAdd(
                () =>
                {
                    // The cast lets the Include and IncludeMetadata calls below be chained onto the
                    // filtered query; it must be a ServiceQueryable or the cast throws.
                    var referenceProducts = (ServiceQueryable<ReferenceProduct>)(from rp in _catalogServiceClient.Products.OfType<ReferenceProduct>()
                                                    where rp.Catalog.Code == catalogCode && rp.IsOnline && rp.SKU == sku
                                                    select rp);

                    // Each variant path is cast through VariantProduct, so its related data loads only
                    // when the product found is a variant.
                    var includedProducts = referenceProducts.Include(p => p.Brand.LogoFile)
                                    .Include(p => p.AttributeValues.Select(av => av.Files))
                                    .Include(p => p.AttributeValues.Select(av => av.Attribute))
                                    .Include(p => (p as ReferenceProduct).PriceWithLowerQuantity)
                                    .Include(p => (p as VariantProduct).VariableProduct.AttributeValues.Select(av => av.Files))
                                    .Include(p => (p as VariantProduct).VariableProduct.AttributeValues.Select(av => av.Attribute))
                                    .Include(p => (p as VariantProduct).VariableProduct.VariantProducts.Select(vp => vp.AttributeValues.Select(av => av.Files)))
                                    .Include(p => (p as VariantProduct).VariableProduct.VariantProducts.Select(vp => vp.AttributeValues.Select(av => av.Attribute)))
                                    .Include(p => (p as VariantProduct).VariableProduct.Brand.LogoFile);

                    // Each metadata include targets one extended product type, so all three are chained to
                    // cover bundle, variant and standard products.
                    var withBundleMetadata = IncludeMetadata(includedProducts, p => (p as ExtendedBundleProduct).Metadatas);
                    var withVariantMetadata = IncludeMetadata(withBundleMetadata, p => (p as ExtendedVariantProduct).Metadatas);
                    var withStandardMetadata = IncludeMetadata(withVariantMetadata, p => (p as ExtendedStandardProduct).Metadatas);
                    // Returns null when no online product matches the catalog and SKU.
                    return withStandardMetadata.FirstOrDefault();
                },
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
                () =>
                {
                    // The `as` casts inside Include only name navigation paths for product subtypes. A
                    // product of another type simply lacks those paths, so one query covers variants,
                    // bundles and standard products.
                    ServiceQueryable<BaseProduct> query =
                        this._catalogServiceClient.Products.Include(p => p.Brand.LogoFile)
                            .Include(p => p.AttributeValues.Select(av => av.Files))
                            .Include(p => p.AttributeValues.Select(av => av.Attribute))
                            .Include(p => (p as ReferenceProduct).PriceWithLowerQuantity)
                            .Include(p => (p as VariantProduct).VariableProduct.AttributeValues.Select(av => av.Files))
                            .Include(p => (p as VariantProduct).VariableProduct.AttributeValues.Select(av => av.Attribute))
                            .Include(p => (p as VariantProduct).VariableProduct.VariantProducts.Select(vp => vp.AttributeValues.Select(av => av.Files)))
                            .Include(p => (p as VariantProduct).VariableProduct.VariantProducts.Select(vp => vp.AttributeValues.Select(av => av.Attribute)))
                            .Include(p => (p as VariantProduct).VariableProduct.Brand.LogoFile);
                    // Each call wraps the current query and must be reassigned, or its metadata include is
                    // lost.
                    query = this.IncludeMetadata<BaseProduct, IEnumerable<BundleMetadata>>(
                        query, p => (p as ExtendedBundleProduct).Metadatas);
                    query = this.IncludeMetadata<BaseProduct, IEnumerable<VariantMetadata>>(
                        query, p => (p as ExtendedVariantProduct).Metadatas);
                    query = this.IncludeMetadata<BaseProduct, IEnumerable<StandardProductMetadata>>(
                        query, p => (p as ExtendedStandardProduct).Metadatas);
                    // Only a ReferenceProduct that is online is returned. A missing id, a product of
                    // another type, or an offline product all give null rather than an exception.
                    return query.OfType<ReferenceProduct>().FirstOrDefault(rp => rp.ProductId == productId && rp.IsOnline);
                },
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
            // Cross-sell and up-sell both filter this one cached list. Both the reference and the
            // variable shapes are included so either kind of linked product arrives with its brand,
            // attribute files, attributes and lowest-quantity price in this one call.
            return GetOrAdd(
                () => _catalogServiceClient
                    .ProductLinks
                    .Include(pl => pl.LinkedProduct.Brand)
                    .Include(pl => (pl.LinkedProduct as ReferenceProduct).AttributeValues.Select(av => av.Files))
                    .Include(pl => (pl.LinkedProduct as ReferenceProduct).AttributeValues.Select(av => av.Attribute))
                    .Include(pl => (pl.LinkedProduct as ReferenceProduct).PriceWithLowerQuantity)
                    .Include(pl => (pl.LinkedProduct as VariableProduct).DefaultVariantProduct.Brand)
                    .Include(pl => (pl.LinkedProduct as VariableProduct).DefaultVariantProduct.AttributeValues.Select(av => av.Files))
                    .Include(pl => (pl.LinkedProduct as VariableProduct).DefaultVariantProduct.AttributeValues.Select(av => av.Attribute))
                    .Include(pl => (pl.LinkedProduct as VariableProduct).DefaultVariantProduct.PriceWithLowerQuantity)
                    .Where(cspl => cspl.ProductId == productId && cspl.LinkedProduct.IsOnline)
                    .OrderBy(cspl => cspl.Order)
                    .ToList(),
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
            // duplicates is cached separately.
            return GetOrAdd(
                () =>
                {
                    // An empty id list returns an empty dictionary without querying, since no condition
                    // would be built.
                    if (productIds.Any())
                    {
                        var condition = GetProductIdsCondition(productIds);

                        // Ids the catalog does not return are absent from the dictionary; a duplicate
                        // product id would make ToDictionary throw.
                        var query = _catalogServiceClient
                            .Products
                            .Where(condition)
                            .Select(p => new 
                            {
                                ProductId = p.ProductId,
                                BaseProduct = p is VariantProduct ? (p as VariantProduct).VariableProduct : p,
                                CodeOrSKU = p is VariableProduct ? (p as VariableProduct).Code : (p as ReferenceProduct).SKU
                            });

                        // A variant takes its name from its variable product, so variants of one product
                        // share a display name; when that name is null or empty the code or SKU is used,
                        // which may itself be null.
                        return query.ToDictionary(o => o.ProductId, o => string.IsNullOrEmpty(o.BaseProduct.Name) ? o.CodeOrSKU : o.BaseProduct.Name);
                    }
                    else
                    {
                        return new Dictionary<Guid, string>();
                    }
                },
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
            // An empty input returns an empty dictionary without querying the service. A variant takes
            // its category from its variable product, and a product without categories maps to null.
            return GetOrAdd(
                () =>
                    // Tous les produits, même ceux non associés à des catégories, sont retournés par la requête.
                    productIds.Any() ?
                        this._catalogServiceClient.Products
                            .Where(this.GetProductIdsCondition(productIds))
                            .Select(p => new
                            {
                                ProductId = p.ProductId,
                                BaseProduct = p is VariantProduct ? ((VariantProduct)p).VariableProduct : p
                            })
                            .Select(o => new
                            {
                                ProductId = o.ProductId,
                                CategoryName = o.BaseProduct.ProductCategories
                                                .Select(pc => pc.Category)
                                                .Select(c => (String.IsNullOrEmpty(c.Name)) ? c.Code : c.Name)
                                                .FirstOrDefault()
                            })
                            .ToDictionary(o => o.ProductId, o => o.CategoryName) :
                        new Dictionary<Guid, string>(),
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
            // as distinct from it being present but empty. Status 0 selects the rows treated as
            // active; the same filter applies to banners and password questions.
            return GetOrAddContentItems<Reinsurance_Block>(
                () => _catalogServiceClient.Reinsurance_Block.Include(rb => rb.Image).Where(rb => rb.Status == StatusType.Ok).ToList(),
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
                () => _catalogServiceClient.Home_Banner.Include(hb => hb.Image).Where(hb => hb.Status == StatusType.Ok).ToList(),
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
            // The image is loaded with each banner, and only banners with status Ok are returned.
            return GetOrAddContentItems<Category_Banner>(
                () => this._catalogServiceClient.Category_Banner
                    .Include(cb => cb.Image)
                    .OfType<CatalogCategoryCategory_Banner>()
                    .Where(cb => cb.CatalogCategory_AssociationId == categoryId && cb.Status == StatusType.Ok)
                    .ToList(),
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
            // Questions are sorted by their text so the list is listed alphabetically.
            var questions = GetOrAddContentItems<Password_Question>(
                () => _catalogServiceClient.Password_Question.Where(pq => pq.Status == StatusType.Ok).OrderBy(pq => pq.Question).ToList(),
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
            // FirstOrDefault returns null when no content with status Ok has this code; the same
            // null comes back when the content type is missing, so noContentItems is needed to
            // tell them apart.
            return GetOrAddContentItems(
                () => this._catalogServiceClient.StandardContents.FirstOrDefault(sc => sc.Code == code && sc.Status == StatusType.Ok),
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
            return GetOrAdd(
                () =>
                    this._catalogServiceClient.Currencies.FirstOrDefault(c => c.Code == code),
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
                () => this._catalogServiceClient.Currencies.FirstOrDefault(c => c.CurrencyId == currencyId),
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
            // Returns null when no currency has this id.
            return GetOrAdd(
                () => this._catalogServiceClient.Currencies
                    .Where(c => c.CurrencyId == currencyId)
                    .Select(c => c.Code)
                    .FirstOrDefault(),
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
                    // Counts are fetched in one query and materialized once, so the per-id lookup below
                    // runs in memory.
                    var categoryProductsCounts = this._catalogServiceClient.Categories
                            .Where(c => categoryIds.Contains(c.CategoryId))
                            .Select(c => new
                            {
                                CategoryId = c.CategoryId,
                                Count = c.CategoryProducts.Count()
                            }).ToArray();
                    // Every requested id gets an entry, and an id with no matching category maps to 0. A
                    // duplicate id in the input makes ToDictionary throw.
                    return categoryIds.ToDictionary(cid => cid, cid => categoryProductsCounts.Where(o => o.CategoryId == cid).Select(o => o.Count).FirstOrDefault());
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
            return GetOrAdd(
                () =>
                {
                    // DefaultIfEmpty(0m) makes a variable product with no variants or no prices report
                    // Min = Max = 0 rather than fail inside Min/Max. If no VariableProduct has this
                    // productId, FirstOrDefault returns null and so does this method.
                    var bounds = this._catalogServiceClient.Products.OfType<VariableProduct>()
                        .Where(v => v.ProductId == productId)
                        .Select(v => v.VariantProducts.SelectMany(vp => vp.Prices).Select(p => p.SalePriceIncludingDiscount).DefaultIfEmpty(0m))
                        .Select(p => new { Min = p.Min(), Max = p.Max() })
                        .FirstOrDefault();
                    if (bounds == null)
                        return null;
                    return new PriceBounds {
                                Min = bounds.Min,
                                Max = bounds.Max};
                },
                "PriceBounds",
                new ValueKey("productId", productId));
        }

        /// <inheritdoc/>
        public IEnumerable<BaseProduct> GetProducts(IEnumerable<Guid> productIds)
        {
            // Eager-load related data in one request; "as" casts pick navigation paths for each
            // product subtype. A variant gets its parent's brand and attribute values, but no
            // parent price is included.
            var productsQueryable = _catalogServiceClient.Products.Include(p => p.Brand).Include(p => p.AttributeValues.Select(av => av.Files)).Include(p => p.AttributeValues.Select(av => av.Attribute)).
                Include(p => ((p as ReferenceProduct).PriceWithLowerQuantity)).
                Include(p => ((p as VariableProduct).DefaultVariantProduct.Brand)).Include(p => ((p as VariableProduct).DefaultVariantProduct.AttributeValues.Select(av => av.Files))).Include(p => ((p as VariableProduct).DefaultVariantProduct.AttributeValues.Select(av => av.Attribute))).
                Include(p => ((p as VariableProduct).DefaultVariantProduct.PriceWithLowerQuantity)).
                Include(p => ((p as VariantProduct).VariableProduct.Brand)).Include(p => ((p as VariantProduct).VariableProduct.AttributeValues.Select(av => av.Files))).Include(p => ((p as VariantProduct).VariableProduct.AttributeValues.Select(av => av.Attribute)));

            // ToArray runs the query once. An empty id set yields an empty array, and duplicate
            // ids still return each product once.
            return productsQueryable.Where(p => productIds.Contains(p.ProductId)).ToArray();
        }

        /// <inheritdoc />
        public IEnumerable<Category> GetCategories(IEnumerable<Guid> categoryIds)
        {
            // Join emits one category per matching id, so duplicate ids give duplicate categories.
            // Offline categories are dropped after the join.
            return
                GetCatalogs()
                    .SelectMany(c => c.Categories)
                    .Join(
                        categoryIds,
                        c => c.CategoryId,
                        cid => cid,
                        (c, cid) => c).Where(c => c.IsOnline)
                    .ToArray();

        }
        
        /// <inheritdoc />
        public IEnumerable<Catalog> GetCatalogs(IEnumerable<Guid> catalogIds)
        {
            // Duplicate ids give duplicate catalogs, and no online filter applies here.
            return
                GetCatalogs()
                    .Join(catalogIds,
                          c => c.CatalogId,
                          cid => cid, (c, cid) => c)
                    .ToArray();
        }

        private class NoContentItemResult
        {
        }
    }
}
