/*
 * Builds a dropdown filter from an attribute's list-coded values. SetValue stores the chosen code,
 * IsApplicable reports whether one is set, and GetAttributesConditions matches attribute values
 * with that code. FillModel lists the distinct codes and fills the view model only when there is
 * more than one to choose from.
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
    public class ListFilter : DynamicFilter<ListFilterViewModel>
    {
        private string _value;

        public ListFilter(ICacheManager cacheManager, ICatalogServiceClient catalogServiceClient, Melreza.WebStore.Client.Attribute attribute)
            : base(cacheManager, catalogServiceClient, attribute)
        {
        }

        public override void FillModel(IQueryable<AttributeValue> values, ListFilterViewModel model, out bool isRelevant)
        {
            // Keeps one code/label pair per ListCode, the first of each group. ToList runs the
            // query before the pairs become ListValue objects, and the list comes through the
            // inherited GetOrAdd under the key "Values".
            IEnumerable<ListValue> listValues = GetOrAdd(() => values.Select(v => new { v.ListCode, v.ListValue }).
                GroupBy(v => v.ListCode).
                Select(g => g.FirstOrDefault()).
                ToList().
                Select(o => new ListValue
                {
                    Code = o.ListCode,
                    Value = o.ListValue
                }).ToList(), "Values");

            // With zero or one distinct code there is nothing to choose, so the model is left
            // unfilled.
            isRelevant = listValues.Count() > 1;

            if (isRelevant)
            {
                var valuesList = listValues.Select(v => new SelectListItem
                {
                    Value = v.Code,
                    Text = string.IsNullOrEmpty(v.Value) ? v.Code : v.Value
                }).ToList();
                // A blank first entry lets the dropdown start with no code selected.
                valuesList.Insert(0, new SelectListItem());
                model.Values = valuesList;
                model.Value = _value;
            }
        }

        public override bool IsApplicable()
        {
            return !string.IsNullOrEmpty(_value);
        }

        public override void SetValue(object raw)
        {
            // Input that is not a string becomes null, so the filter is not applicable.
            _value = raw as string;
        }

        public override Expression<Func<AttributeValue, bool>> GetAttributesConditions()
        {
            // The lambda reads the _value field when it runs, not when it is built.
            return av => av.ListCode == _value;
        }

        private class ListValue
        {
            public string Code { get; set; }

            public string Value { get; set; }
        }
    }
}
