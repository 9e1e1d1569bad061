/*
 * Filters catalog attribute values by whether their string value contains a stored search text.
 * SetValue stores the raw input. IsApplicable reports whether there is any text to match.
 * GetAttributesConditions turns that text into a substring predicate, and FillModel copies the
 * text back into the view model.
 */
namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers.Filters
{
    using System;
    using System.Linq;
    using System.Linq.Expressions;
    using Melreza.WebStore.Client;
    using Melreza.WebStore.Yosemite.Web.Runtime.Cache;
    using Melreza.WebStore.Yosemite.Web.Runtime.Managers.Filters.Models;

    public class StringFilter : DynamicFilter<StringFilterViewModel>
    {
        private string _value;

        public StringFilter(ICacheManager cacheManager, ICatalogServiceClient catalogServiceClient, Melreza.WebStore.Client.Attribute attribute)
            : base(cacheManager, catalogServiceClient, attribute)
        {
        }

        public override void FillModel(IQueryable<AttributeValue> values, StringFilterViewModel model, out bool isRelevant)
        {
            // The filter counts as relevant whatever values are passed, and the values are not
            // read.
            isRelevant = true;
            model.Value = _value;
        }

        public override bool IsApplicable()
        {
            return !string.IsNullOrEmpty(_value);
        }

        public override void SetValue(object raw)
        {
            // Input that is not a string becomes null, so IsApplicable returns false for it.
            _value = raw as string;
        }

        public override Expression<Func<AttributeValue, bool>> GetAttributesConditions()
        {
            return av => av.StringValue.Contains(_value);
        }
    }
}
