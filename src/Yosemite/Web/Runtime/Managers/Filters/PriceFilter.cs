/*
 * Implements a catalog price filter. SetValue reads optional "min" and "max" integers from a
 * dictionary, IsApplicable reports whether either bound was set, and GetCondition turns the bounds
 * into a LINQ predicate over ReferenceProduct. GetModel builds the slider range from the lowest
 * and highest prices of the candidate products, computed through the base class's GetOrAdd under
 * the name "RangePrice". Both the predicate and the range use the tax-inclusive or tax-exclusive
 * discounted price, chosen by DisplayTax, and GetCacheKeys adds DisplayTax to the cache key.
 * SetValue must run before IsApplicable or GetCondition, because both bounds start null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using Melreza.WebStore.Client;
using Melreza.WebStore.Yosemite.Web.Runtime.Cache;
using Melreza.WebStore.Yosemite.Web.Runtime.Managers.Filters.Models;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers.Filters
{
	public class PriceFilter : SpecificFilter
	{
		private readonly IUserContextManager _userContextManager;
		private readonly ICatalogServiceClient _catalogServiceClient;
		/// <summary>
		/// These stay null until SetValue finds a usable value. With both null, the filter is
		/// inactive.
		/// </summary>
		private int? _minPrice;
		private int? _maxPrice;

		public override string Code
		{
			get { return "price"; }
		}

		/// <summary>
		/// Accepts a boxed int, or a string that Int32.TryParse can read. A missing key, another
		/// type, or a string such as "12.5" gives null, and that bound is dropped.
		/// </summary>
		private int? GetValue(string key, Dictionary<string, object> values)
		{
			if (values.ContainsKey(key))
			{
				var val = values[key];
				if (val is int)
					return (int) val;
				if (val is string)
				{
					int result;
					if (Int32.TryParse((string) val, out result))
						return result;
				}
			}
			return null;
		}

		protected override object GetModel(IQueryable<ReferenceProduct> targetProducts)
		{
			// The join's result selector keeps only the price. Products with no matching Price row
			// drop out of the range.
			Expression<Func<Price, ReferenceProduct, decimal>> priceProperty;
			if (_userContextManager.DisplayTax)
				priceProperty = (o, i) => o.SalePriceIncludingDiscountAndTaxes;
			else
				priceProperty = (o, i) => o.SalePriceIncludingDiscount;

			// Min comes from ascending order and Max from descending order. If no prices match,
			// FirstOrDefault gives 0 for both, so lower equals upper and no model is returned.
			var range = GetOrAdd(() =>
			                     new
			                     {
				                     Min = _catalogServiceClient.Prices.Join(targetProducts, o => o.ProductId, o => o.ProductId, priceProperty).OrderBy(o => o).FirstOrDefault(),
				                     Max =
					                     _catalogServiceClient.Prices.Join(targetProducts, o => o.ProductId, o => o.ProductId, priceProperty).OrderByDescending(o => o).FirstOrDefault()
			                     }, "RangePrice");
			// The bounds are widened outward so the slider covers every price. For example, 12.40
			// and 89.10 give 12 and 90. If every price is 25.00, both become 25 and the filter is
			// hidden, but 25.20 and 25.80 give 25 and 26, so it is shown.
			var lower = Convert.ToInt32(Math.Floor(range.Min));
			var upper = Convert.ToInt32(Math.Ceiling(range.Max));
			if (lower != upper)
				return new PriceFilterViewModel
				       {
					       LowerPrice = lower,
					       UpperPrice = upper,
					       MinPrice = _minPrice,
					       MaxPrice = _maxPrice
				       };
			return null;
		}

		public PriceFilter(ICacheManager cacheManager, IUserContextManager userContextManager, ICatalogServiceClient catalogServiceClient)
			: base(cacheManager)
		{
			_userContextManager = userContextManager;
			_catalogServiceClient = catalogServiceClient;
		}

		public override bool IsApplicable()
		{
			return _minPrice.HasValue || _maxPrice.HasValue;
		}

		public override void SetValue(object raw)
		{
			if (raw is Dictionary<string, object>)
			{
				var filterValues = (Dictionary<string, object>) raw;
				_minPrice = GetValue("min", filterValues);
				_maxPrice = GetValue("max", filterValues);
			}
		}

		/// <summary>
		/// Callers should check IsApplicable first, because the last return in each branch reads
		/// _maxPrice.Value. The lambdas read the fields when the query is evaluated, not when it is
		/// built.
		/// </summary>
		public override Expression<Func<ReferenceProduct, bool>> GetCondition()
		{
			if (_userContextManager.DisplayTax)
			{
				// A product matches if its own lowest-quantity price is within the inclusive
				// bounds. A VariantProduct also matches if any variant of its VariableProduct is
				// within them. For example, with min 10 and max 20, a price of 20.00 matches but
				// 20.01 does not. A non-variant product is replaced by a new VariantProduct so the
				// expression keeps one shape.
				if (_minPrice.HasValue && _maxPrice.HasValue)
					return rp => rp.PriceWithLowerQuantity.SalePriceIncludingDiscountAndTaxes >= _minPrice.Value &&
					             rp.PriceWithLowerQuantity.SalePriceIncludingDiscountAndTaxes <= _maxPrice.Value ||
					             (rp as VariantProduct ?? new VariantProduct()).VariableProduct.VariantProducts.Any(vp =>
					                                                                                                vp.PriceWithLowerQuantity.SalePriceIncludingDiscountAndTaxes >=
					                                                                                                _minPrice.Value &&
					                                                                                                vp.PriceWithLowerQuantity.SalePriceIncludingDiscountAndTaxes <=
					                                                                                                _maxPrice.Value);
				// This is the min-only case. Anything at or above min matches, directly or through
				// a sibling variant.
				if (_minPrice.HasValue && !_maxPrice.HasValue)
					return rp => rp.PriceWithLowerQuantity.SalePriceIncludingDiscountAndTaxes >= _minPrice.Value ||
					             (rp as VariantProduct ?? new VariantProduct()).VariableProduct.VariantProducts.Any(vp =>
					                                                                                                vp.PriceWithLowerQuantity.SalePriceIncludingDiscountAndTaxes >=
					                                                                                                _minPrice.Value);
				return rp => rp.PriceWithLowerQuantity.SalePriceIncludingDiscountAndTaxes <= _maxPrice.Value ||
				             (rp as VariantProduct ?? new VariantProduct()).VariableProduct.VariantProducts.Any(vp =>
				                                                                                                vp.PriceWithLowerQuantity.SalePriceIncludingDiscountAndTaxes <=
				                                                                                                _maxPrice.Value);
			}
			else
			{
				// This mirrors the tax branch, comparing SalePriceIncludingDiscount instead.
				if (_minPrice.HasValue && _maxPrice.HasValue)
					return rp => rp.PriceWithLowerQuantity.SalePriceIncludingDiscount >= _minPrice.Value &&
					             rp.PriceWithLowerQuantity.SalePriceIncludingDiscount <= _maxPrice.Value ||
					             (rp as VariantProduct ?? new VariantProduct()).VariableProduct.VariantProducts.Any(vp =>
					                                                                                                vp.PriceWithLowerQuantity.SalePriceIncludingDiscount >=
					                                                                                                _minPrice.Value &&
					                                                                                                vp.PriceWithLowerQuantity.SalePriceIncludingDiscount <=
					                                                                                                _maxPrice.Value);
				if (_minPrice.HasValue && !_maxPrice.HasValue)
					return rp => rp.PriceWithLowerQuantity.SalePriceIncludingDiscount >= _minPrice.Value ||
					             (rp as VariantProduct ?? new VariantProduct()).VariableProduct.VariantProducts.Any(vp =>
					                                                                                                vp.PriceWithLowerQuantity.SalePriceIncludingDiscount >=
					                                                                                                _minPrice.Value);
				return rp => rp.PriceWithLowerQuantity.SalePriceIncludingDiscount <= _maxPrice.Value ||
				             (rp as VariantProduct ?? new VariantProduct()).VariableProduct.VariantProducts.Any(vp =>
				                                                                                                vp.PriceWithLowerQuantity.SalePriceIncludingDiscount <=
				                                                                                                _maxPrice.Value);
			}
		}

		/// <summary>
		/// DisplayTax is added to the keys so results computed with tax-inclusive prices are kept
		/// apart from tax-exclusive ones.
		/// </summary>
		public override IEnumerable<Key> GetCacheKeys(Key primaryFilterCacheKey)
		{
			var result = base.GetCacheKeys(primaryFilterCacheKey).ToList();
			result.Add(new ValueKey("DisplayTax", _userContextManager.DisplayTax));
			return result;
		}
	}
}
