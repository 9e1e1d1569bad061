/*
 * Builds catalog filters from product attributes: each filter takes its code and label from an
 * attribute and matches products through that attribute's values. GetModel passes the catalog
 * values with the filter's code to the subclass's FillModel, which fills the view model and says
 * whether to show it. GetCondition is sealed and wraps the subclass's value predicate in one Any
 * over a product's related attribute values. BooleanFilter is the yes/no case of this.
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
    public abstract class DynamicFilter<TModel> : Filter
        where TModel : DynamicFilter<TModel>.DynamicFilterModel, new()
    {
        private readonly string _code;
        private readonly string _label;

        private ICatalogServiceClient _catalogServiceClient;

        public override string Code { get { return _code; } }

        protected override object GetModel(IQueryable<ReferenceProduct> targetProducts)
        {
            bool isRelevant;
            // Code and Label are set here, so FillModel only needs to add the subclass's own
            // fields.
            var model = new TModel
            {
                Code = _code,
                Label = _label
            };
            var filterValues = _catalogServiceClient.AttributeValues.Where(av => av.Attribute.Code == _code);
            FillModel(filterValues, model, out isRelevant);

            return isRelevant ? model : null;
        }

        public DynamicFilter(ICacheManager cacheManager, ICatalogServiceClient catalogServiceClient, Client.Attribute attribute) : base(cacheManager)
        {
            _code = attribute.Code;
            _catalogServiceClient = catalogServiceClient;
            // A missing or empty attribute name falls back to the code as the label.
            _label = string.IsNullOrEmpty(attribute.Name) ? _code : attribute.Name;
        }

        public override IEnumerable<Key> GetCacheKeys(Key primaryCacheKey)
        {
            // The cache key depends only on the attribute code; the primary key passed in is not
            // used.
            yield return new ValueKey("Dynamic", _code);
        }

        public sealed override Expression<Func<ReferenceProduct, bool>> GetCondition()
        {
            Expression<Func<AttributeValue, bool>> attributesCondition = GetAttributesConditions();

            // Gathers the product's own values, and for a variant also its parent's values and
            // those of every variant under that parent. Only values whose attribute code matches
            // this filter are kept.
            Expression<Func<ReferenceProduct, IQueryable<AttributeValue>>> getAttributesExpression =
                rp => rp.AttributeValues
                    .Concat((rp as VariantProduct).VariableProduct.AttributeValues)
                    .Concat((rp as VariantProduct).VariableProduct.VariantProducts.SelectMany(vp => vp.AttributeValues))
                    .Where(av => av.Attribute.Code == Code)
                    .AsQueryable();

            // The body of the lambda above is reused with its own parameter, so the new lambda
            // stays bound to the same rp. Queryable.Any is applied with the subclass predicate.
            return Expression.Lambda<Func<ReferenceProduct, bool>>(
                Expression.Call(
                    new Func<IQueryable<AttributeValue>, Expression<Func<AttributeValue, bool>>, bool>(Queryable.Any).Method,
                    getAttributesExpression.Body,
                    attributesCondition),
                getAttributesExpression.Parameters.First());
        }

        public abstract Expression<Func<AttributeValue, bool>> GetAttributesConditions();

        public abstract void FillModel(IQueryable<AttributeValue> values, TModel model, out bool isRelevant);

        public abstract class DynamicFilterModel
        {
            public string Code { get; set; }
            public string Label { get; set; }
        }
    }

    public class BooleanFilter : DynamicFilter<BooleanFilterViewModel>
    {
        private bool? _value;

        /// <summary>
        /// A boolean is taken as it is, and a string is parsed by bool.TryParse, so "True" and
        /// "false" work. Anything else gives null, which leaves the filter not applicable.
        /// </summary>
        private bool? GetValue(object raw)
        {
            if (raw is bool)
            {
                return (bool)raw;
            }
            if (raw is string)
            {
                bool jsonBool;
                if (bool.TryParse((string)raw, out jsonBool))
                {
                    return jsonBool;
                }
            }
            return null;
        }

        public override Expression<Func<AttributeValue, bool>> GetAttributesConditions()
        {
            // The lambda holds this filter, so _value is read when the query runs, not when the
            // lambda is built.
            return av => av.BooleanValue.Value == _value.Value;
        }

        public override void FillModel(IQueryable<AttributeValue> values, BooleanFilterViewModel model, out bool isRelevant)
        {
            // The boolean model is always shown, whatever values exist, and carries the current
            // choice back to the view.
            isRelevant = true;
            model.Value = _value;
        }

        public override bool IsApplicable()
        {
            return _value.HasValue;
        }

        public override void SetValue(object raw)
        {
            _value = GetValue(raw);
        }

        public BooleanFilter(ICacheManager cacheManager, ICatalogServiceClient catalogServiceClient, Client.Attribute attribute)
            : base(cacheManager, catalogServiceClient, attribute)
        {
        }
    }
}
