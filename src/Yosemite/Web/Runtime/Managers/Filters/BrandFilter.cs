/*
 * Offers a brand choice built from the brands of a product set and turns the chosen brand code
 * into a product predicate. GetModel gathers the distinct brand ids of the products, plus the
 * parent product's brand for variant products. It looks those ids up among the catalog brands and
 * caches the sorted codes through the base GetOrAdd under "Brands". SetValue stores the chosen
 * code, which IsApplicable and GetCondition then read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Web.Mvc;
using Melreza.WebStore.Client;
using Melreza.WebStore.Yosemite.Web.Runtime.Cache;
using Melreza.WebStore.Yosemite.Web.Runtime.Managers.Filters.Models;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers.Filters
{
    public class BrandFilter : SpecificFilter
    {
        public override string Code { get { return "brand"; } }

        private readonly ICatalogServiceClient _catalogServiceClient;

        private string _brand;

        protected override object GetModel(IQueryable<ReferenceProduct> targetProducts)
        {
            // The lambda runs only when the base cache holds nothing for "Brands", so a cached
            // list is reused whatever products are passed in later.
            IEnumerable<string> codes = GetOrAdd<IEnumerable<string>>(() =>
            {
                var availableBrandsId =
                    targetProducts.Select(rp => rp.BrandId)
                        .Concat(targetProducts.OfType<VariantProduct>().Select(vp => vp.VariableProduct.BrandId))
                        .Distinct();
                // BrandId is cast to Guid? so it can be compared with the possibly-null ids
                // gathered above; a null id never matches a brand, so products without a brand add
                // nothing.
                return _catalogServiceClient.Brands.Join(availableBrandsId, b => (Guid?)b.BrandId, p => p,
                    (b, p) => b).OrderBy(o => o.Code).Select(o => o.Code).ToList();
            }, "Brands");

            // With zero or one brand there is nothing to choose between, so no model is returned;
            // for example ["acme"] gives null, while ["acme","zen"] gives three items.
            if (codes.Count() > 1)
            {
                var items = codes.Select(b => new SelectListItem { Text = b, Value = b }).ToList();
                // The empty first item stands for no brand; choosing it gives an empty value,
                // which leaves IsApplicable false.
                items.Insert(0, new SelectListItem());
                return new BrandFilterViewModel { Brands = items, Brand = _brand };
            }
            return null;
        }

        public BrandFilter(ICacheManager cacheManager, ICatalogServiceClient catalogServiceClient)
            : base(cacheManager)
        {
            _catalogServiceClient = catalogServiceClient;
        }

        public override bool IsApplicable()
        {
            return !string.IsNullOrEmpty(_brand);
        }

        public override void SetValue(object raw)
        {
            // Any non-string value becomes null, which turns the filter off.
            _brand = raw as string;
        }

        public override Expression<Func<ReferenceProduct, bool>> GetCondition()
        {
            // The tree reads the _brand field off a constant of this filter, so the query compares
            // against whatever value the field holds when it runs.
            ParameterExpression rpParameter = Expression.Parameter(typeof(ReferenceProduct), "rp");

            BinaryExpression brandCondition = Expression.OrElse(
                Expression.Equal(Expression.Property(Expression.Property(rpParameter, "Brand"), "Code"),
                    Expression.Field(Expression.Constant(this), "_brand")),
                Expression.Equal(
                    Expression.Property(
                        Expression.Property(
                            Expression.Property(Expression.TypeAs(rpParameter, typeof(VariantProduct)), "VariableProduct"),
                            "Brand"), "Code"), Expression.Field(Expression.Constant(this), "_brand")));

            ParameterExpression vpParameter = Expression.Parameter(typeof(VariantProduct), "vp");
            var variantBrandCondition = Expression.Lambda<Func<VariantProduct, bool>>(Expression.Equal(
                Expression.Property(Expression.Property(vpParameter, "Brand"), "Code"),
                Expression.Field(Expression.Constant(this), "_brand")), vpParameter);

            // The product matches when its own brand code, its parent's brand code, or the brand
            // code of any variant under its parent equals _brand. The reflection picks
            // Enumerable.Any with a predicate, not the overload without one.
            return Expression.Lambda<Func<ReferenceProduct, bool>>(
                    Expression.OrElse(brandCondition, Expression.Call(
                        typeof(Enumerable).GetMethods()
                        .Single(m => m.Name == "Any" && m.IsGenericMethodDefinition && m.IsStatic &&
                                m.GetGenericArguments().Length == 1 && m.GetParameters().Length == 2 &&
                                m.GetParameters()[0].ParameterType ==
                                typeof(IEnumerable<>).MakeGenericType(m.GetGenericArguments())
                                && m.GetParameters()[1].ParameterType ==
                                typeof(Func<,>).MakeGenericType(m.GetGenericArguments()[0], typeof(bool))
                                && m.ReturnType == typeof(bool))
                        .MakeGenericMethod(typeof(VariantProduct)),
                        Expression.Property(
                            Expression.Property(Expression.TypeAs(rpParameter, typeof(VariantProduct)), "VariableProduct"),
                            "VariantProducts"), variantBrandCondition)),
                    rpParameter);
        }
    }
}
