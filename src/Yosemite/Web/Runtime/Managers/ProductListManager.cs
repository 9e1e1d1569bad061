/*
 * Builds a sorted, paged list of reference products from the catalog service, together with the
 * filter models and sort options that a product listing shows. BuildList starts from the catalog
 * query, narrowed by an optional primary filter. It decodes the client's filter state and applies
 * each matching static or dynamic filter as a Where clause. It then orders and paginates the
 * result, and re-queries that page with related data included. SetPrimaryFilter, when used, must
 * come before BuildList, because its key is part of every cache key BuildList uses and is also
 * handed to the filter manager. Filters and SortExpressions are mutable lists, so removals affect
 * later builds on the same instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Web.Helpers;
using Melreza.WebStore.Client;
using Melreza.WebStore.Yosemite.Web.Runtime.Cache;
using Melreza.WebStore.Yosemite.Web.Runtime.Configuration;
using Melreza.WebStore.Yosemite.Web.Runtime.Managers.Filters;
using ProductListManagerResource = Melreza.WebStore.Yosemite.Web.Resources.Runtime.Managers.ProductListManager;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers
{
	public class ProductListManager : IProductListManager
	{
		#region SortExpression

		/// <summary>
		/// Untyped base so sort keys of different types (string, decimal, Guid) can share one list;
		/// OrderProducts reads Expression.ReturnType to pick the matching generic OrderBy.
		/// </summary>
		public abstract class SortExpression
		{
			public string Code { get; set; }
			public string Name { get; set; }
			public virtual LambdaExpression Expression { get; set; }
		}

		public class SortExpression<T> : SortExpression
		{
			/// <summary>
			/// The typed view casts the stored lambda back and yields null if the base holds a
			/// lambda of another signature.
			/// </summary>
			public new Expression<Func<ReferenceProduct, T>> Expression
			{
				get { return base.Expression as Expression<Func<ReferenceProduct, T>>; }
				set { base.Expression = value; }
			}
		}

		#endregion SortExpression

		#region Fields

		private readonly ICacheManager _cacheManager;
		private readonly IFilterManager _filterManager;
		private readonly ICatalogServiceClient _catalogServiceClient;
		private readonly YosemiteConfiguration _yosemiteConfiguration;

		/// <summary>
		/// Stays null until SetPrimaryFilter is called; GetTargetProducts then adds no extra
		/// condition.
		/// </summary>
		private Key _primaryFilterCacheKey;
		private Expression<Func<ReferenceProduct, bool>> _primaryFilter;

		#endregion Fields

		public List<Filter> Filters { get; private set; }
		public List<SortExpression> SortExpressions { get; private set; }

		public ProductListManager(YosemiteConfiguration yosemiteConfiguration, IUserContextManager userContextManager, ICatalogServiceClient catalogServiceClient, IFilterManager filterManager, ICacheManager cacheManager)
		{
			_cacheManager = cacheManager;
			_filterManager = filterManager;
			_catalogServiceClient = catalogServiceClient;
			_yosemiteConfiguration = yosemiteConfiguration;

			// Dynamic filters from the filter manager are appended after these in ApplyFilters,
			// and the returned models follow this order.
			Filters = new List<Filter>
			{
				new CatalogFilter(_cacheManager, _catalogServiceClient),
				new NameFilter(_cacheManager),
				new BrandFilter(_cacheManager, _catalogServiceClient),
				new PriceFilter(_cacheManager, userContextManager, _catalogServiceClient)
			};

			// Codes are matched case-insensitively against the requested sort expression. The
			// brand sort falls back to the variable product's brand code when the product's own
			// code is null.
			SortExpressions = new List<SortExpression>
			{
				new SortExpression<string>
				{
					Code = "catalog",
					Name = ProductListManagerResource.CatalogSortExpressionName,
					Expression = rp => rp.Catalog.Code
				},
				new SortExpression<string>
				{
					Code = "name",
					Name = ProductListManagerResource.NameSortExpressionName,
					Expression = rp => rp is VariantProduct ? (rp as VariantProduct).VariableProduct.Name : rp.Name
				},
				new SortExpression<string>
				{
					Code = "brand",
					Name = ProductListManagerResource.BrandSortExpressionName,
					Expression = rp => rp.Brand.Code ?? (rp as VariantProduct).VariableProduct.Brand.Code
				},
				new SortExpression<decimal>
				{
					Code = "price",
					Name = ProductListManagerResource.PriceSortExpressionName,
					Expression = rp => rp.PriceWithLowerQuantity.SalePriceIncludingDiscountAndTaxes
				}
			};
		}

		public void SetPrimaryFilter(Expression<Func<ReferenceProduct, bool>> primaryFilter, Key primaryFilterCacheKey)
		{
			_primaryFilter = primaryFilter;
			_primaryFilterCacheKey = primaryFilterCacheKey;
			_filterManager.SetPrimaryFilterCacheKey(primaryFilterCacheKey);
		}

		public class ProductList
		{
			private IEnumerable<ReferenceProduct> _products;

			public int Page { get; set; }
			public int Count { get; set; }
			public int PageSize { get; set; }
			public string SortDirection { get; set; }
			public string SortExpression { get; set; }

			public IEnumerable<ReferenceProduct> Products
			{
				// Assigns an empty sequence on first read, so Products never returns null.
				get { return _products ?? (Products = Enumerable.Empty<ReferenceProduct>()); }
				set { _products = value; }
			}
		}

		public ProductList BuildList(string sortExpression, string sortDirection, int? page, int? pageSize, string serializedFilters, out IEnumerable<object> filterModels, out Dictionary<string, string> sortExpressions)
		{
			// Filters and their models are computed on every call outside the cache; only the list
			// itself is cached.
			var targetProducts = GetTargetProducts();
			var filters = ParseFilters(serializedFilters);
			IQueryable<ReferenceProduct> filteredProducts;
			filterModels = ApplyFilters(targetProducts, filters, out filteredProducts);
			sortExpressions = SortExpressions.ToDictionary(se => se.Code, se => se.Name);

			// The entry varies by culture, currency and location and is keyed on the primary
			// filter key plus every raw argument. The count below has its own entry keyed only on
			// filters and primary key, so every page and sort of one filter set shares it.
			return _cacheManager.GetOrAdd(
				Dependency.Culture | Dependency.Currency | Dependency.Location,
				() =>
				{
					var productCount = _cacheManager.GetOrAdd(
						Dependency.Culture | Dependency.Currency | Dependency.Location,
						() => filteredProducts.Count(),
						new Key("ProductListManager.ProductList.ProductCount"),
						new ValueKey("serializedFilters", serializedFilters),
						_primaryFilterCacheKey);

					string checkedSortExpression, checkedSortDirection;
					var orderedProducts = OrderProducts(filteredProducts, sortExpression, sortDirection, out checkedSortExpression, out checkedSortDirection);

					int checkedPage, checkedPageSize;
					EnsurePaginationInformation(productCount, page, pageSize, out checkedPage, out checkedPageSize);

					// Example: page 3 with size 20 skips 40 products and takes 20.
					IEnumerable<ReferenceProduct> paginatedProducts = orderedProducts
						.Skip((checkedPage - 1) * checkedPageSize)
						.Take(checkedPageSize);

					// The page is re-queried by product id, so it must be ordered again because
					// the id match keeps no order. The `as` cast hands MakeIncludes a
					// ServiceQueryable only when the ordered query is one.
					var includedProducts = _catalogServiceClient.Products
						.OfType<ReferenceProduct>()
						.Where(rp => paginatedProducts.Any(o => o.ProductId == rp.ProductId));
					var includedOrderedProducts = OrderProducts(includedProducts, sortExpression, sortDirection, out checkedSortExpression, out checkedSortDirection);
					var productsInPage = MakeIncludes(includedOrderedProducts as ServiceQueryable<ReferenceProduct>).ToList();

					return new ProductList
					{
						Page = checkedPage,
						Products = productsInPage,
						Count = productCount,
						PageSize = checkedPageSize,
						SortDirection = checkedSortDirection,
						SortExpression = checkedSortExpression
					};
				},
				new Key("ProductListManager.ProductList"),
				_primaryFilterCacheKey,
				new ValueKey("sortExpression", sortExpression),
				new ValueKey("sortDirection", sortDirection),
				new ValueKey("page", page),
				new ValueKey("pageSize", pageSize),
				new ValueKey("serializedFilters", serializedFilters));
		}

		public void RemoveFilter(string code)
		{
			RemoveFilters(code);
		}

		public void RemoveFilters(params string[] codes)
		{
			// Comparison ignores case; codes that match no filter are ignored.
			Filters.RemoveAll(f => codes.Contains(f.Code, StringComparer.OrdinalIgnoreCase));
		}

		public void RemoveSortExpression(string code)
		{
			RemoveSortExpressions(code);
		}

		public void RemoveSortExpressions(params string[] codes)
		{
			SortExpressions.RemoveAll(se => codes.Contains(se.Code, StringComparer.OrdinalIgnoreCase));
		}

		private Dictionary<string, object> ParseFilters(string serializedFilters)
		{
			if (!string.IsNullOrEmpty(serializedFilters))
			{
				try
				{
					// Expects Base64 of UTF-8 JSON mapping filter codes to values. Any decoding
					// failure falls through to an empty dictionary, as if no filters were sent.
					return Json.Decode<Dictionary<string, object>>(Encoding.UTF8.GetString(Convert.FromBase64String(serializedFilters)));
				}
				catch { }
			}
			return new Dictionary<string, object>();
		}

		private List<object> ApplyFilters(IQueryable<ReferenceProduct> targetProducts, Dictionary<string, object> filters, out IQueryable<ReferenceProduct> filteredProducts)
		{
			// Dynamic filters are derived from the target products, before any filter values are
			// applied.
			var dynamicFilters = _filterManager.GetDynamicFilters(targetProducts);
			var allFilters = Filters.Concat(dynamicFilters).ToList();

			filteredProducts = targetProducts;
			if (filters != null)
			{
				foreach (var filter in allFilters)
				{
					// A filter is applied only when the client sent a value under its code and the
					// filter reports itself applicable after SetValue; successive Where calls
					// combine the conditions with AND.
					if (filters.ContainsKey(filter.Code))
					{
						object value = filters[filter.Code];
						filter.SetValue(value);
						if (filter.IsApplicable())
						{
							var filterCondition = filter.GetCondition();
							filteredProducts = filteredProducts.Where(filterCondition);
						}
					}
				}
			}

			// Models are built in parallel against the unfiltered target products. The index is
			// captured before nulls are dropped, so OrderBy restores the list order that
			// AsParallel does not keep.
			return allFilters.AsParallel()
				.Select((f, i) => new { Index = i, Model = _filterManager.GetModel(f, targetProducts) })
				.Where(o => o.Model != null)
				.OrderBy(o => o.Index)
				.Select(o => o.Model)
				.ToList();
		}

		private IQueryable<ReferenceProduct> GetTargetProducts()
		{
			// Excludes every variant except the default one.
			IQueryable<ReferenceProduct> targetProducts = _catalogServiceClient.Products.OfType<ReferenceProduct>()
				.Where(rp => !(rp is VariantProduct) || (rp as VariantProduct).IsDefault);
			if (_primaryFilter != null)
			{
				targetProducts = targetProducts.Where(_primaryFilter);
			}
			return targetProducts;
		}

		private IOrderedQueryable<ReferenceProduct> OrderProducts(IQueryable<ReferenceProduct> filteredProducts, string sortExpression, string sortDirection, out string checkedSortExpression, out string checkedSortDirection)
		{
			// Ordering by the match flag puts the matching code first; with no match, the first
			// registered expression is used (e.g. "PRICE" picks "price", "foo" picks "catalog"
			// while it is first). The ProductId fallback with an empty code applies only when the
			// list is empty.
			var se = SortExpressions.OrderByDescending(se1 => string.Equals(se1.Code, sortExpression, StringComparison.OrdinalIgnoreCase)).DefaultIfEmpty(new SortExpression<Guid> { Code = string.Empty, Expression = rp => rp.ProductId }).First();
			checkedSortExpression = se.Code;
			// Any value other than "desc" becomes "asc".
			checkedSortDirection = string.Equals("desc", sortDirection, StringComparison.OrdinalIgnoreCase) ? "desc" : "asc";

			// The object-typed delegate only supplies a MethodInfo; its generic definition is
			// rebuilt with ReferenceProduct and the lambda's return type, since Queryable.OrderBy
			// needs a concrete key type.
			var firstOrderBy = checkedSortDirection.Equals("desc", StringComparison.OrdinalIgnoreCase)
				? (Func<IQueryable<object>, Expression<Func<object, object>>, IOrderedQueryable<object>>)Queryable.OrderByDescending
				: Queryable.OrderBy;

			var orderBy = firstOrderBy
				.Method
				.GetGenericMethodDefinition()
				.MakeGenericMethod(typeof(ReferenceProduct), se.Expression.ReturnType);

			return orderBy.Invoke(null, new object[] { filteredProducts, se.Expression }) as IOrderedQueryable<ReferenceProduct>;
		}

		private void EnsurePaginationInformation(int totalProductCount, int? page, int? pageSize, out int checkedPage, out int checkedPageSize)
		{
			if (!pageSize.HasValue || pageSize.Value == 0)
			{
				// Chooses the configured size flagged IsDefault, else the smallest configured
				// value; 0 if none are configured.
				checkedPageSize = _yosemiteConfiguration.ProductLists.AllowedPageSizes.Cast<PageSizeElement>().OrderByDescending(ps => ps.IsDefault).ThenBy(ps => ps.Value).Select(ps => ps.Value).FirstOrDefault();
			}
			else
			{
				checkedPageSize = pageSize.Value;
			}

			page = Math.Max(page ?? 1, 1);

			// A page size of -1 puts all products on a single page.
			if (checkedPageSize == -1)
			{
				checkedPage = 1;
				checkedPageSize = Int32.MaxValue;
			}
			else
			{
				// Example: 45 products at size 20 give lastPage 3, so a request for page 5 becomes
				// page 4, which is empty. A page size of 0 gives lastPage 0 and page 1, and
				// Take(0) returns nothing.
				var lastPage = checkedPageSize == 0 ? 0 : Convert.ToInt32(Math.Ceiling(Convert.ToDecimal(totalProductCount)/Convert.ToDecimal(checkedPageSize)));
				checkedPage = page.Value > lastPage ? (lastPage + 1) : page.Value;
			}
		}

		private ServiceQueryable<ReferenceProduct> MakeIncludes(ServiceQueryable<ReferenceProduct> targetProducts)
		{
			// Eager-loads brand logo, attribute values with their files and attributes, and price.
			// For variants the same paths are loaded again through VariableProduct.
			return targetProducts.Include(tp => tp.Brand.LogoFile)
				.Include(tp => tp.AttributeValues.Select(av => av.Files))
				.Include(tp => tp.AttributeValues.Select(av => av.Attribute))
				.Include(tp => tp.PriceWithLowerQuantity)
				.Include(tp => (tp as VariantProduct).VariableProduct.Brand.LogoFile)
				.Include(tp => (tp as VariantProduct).VariableProduct.AttributeValues.Select(av => av.Files))
				.Include(tp => (tp as VariantProduct).VariableProduct.AttributeValues.Select(av => av.Attribute));
		}
	}
}
