/*
 * Filters attribute values by an integer range and fills the model for a numeric range picker.
 * SetValue reads "min" and "max" from a dictionary, and IsApplicable is true once either bound is
 * set. GetAttributesConditions builds an inclusive predicate on IntValue. FillModel gets the
 * smallest and largest stored integers through GetOrAdd and reports relevance only when they
 * differ.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Melreza.WebStore.Client;
using Melreza.WebStore.Yosemite.Web.Runtime.Cache;
using Melreza.WebStore.Yosemite.Web.Runtime.Managers.Filters.Models;
using Attribute = Melreza.WebStore.Client.Attribute;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers.Filters {
  public class IntegerFilter : DynamicFilter<IntegerFilterViewModel> {
    private int? _minValue;
    private int? _maxValue;

    /// <summary>
    /// Only a boxed int or a parsable string is accepted. A boxed long or decimal is not converted
    /// and gives null, as does a missing key or text such as "3.5".
    /// </summary>
    private int? GetValue(string key, Dictionary<string, object> values) {
      if (values.ContainsKey(key)) {
        object val = values[key];
        if (val is int) {
          return (int)val;
        }

        int result;
        if (val is string && int.TryParse((string)val, out result)) {
          return result;
        }
      }
      return null;
    }

    public IntegerFilter(ICacheManager cacheManager,
                         ICatalogServiceClient catalogServiceClient,
                         Attribute attribute) :
      base(cacheManager,
           catalogServiceClient,
           attribute) {
    }

    public override void FillModel(IQueryable<AttributeValue> values,
                                   IntegerFilterViewModel model,
                                   out bool isRelevant) {
      // The keys "LowerValue" and "UpperValue" are the same ones DecimalFilter passes to GetOrAdd.
      int? lower = GetOrAdd(() => values.Min(av => av.IntValue), "LowerValue");
      int? upper = GetOrAdd(() => values.Max(av => av.IntValue), "UpperValue");

      // A range exists only when both ends are known and differ, for example 1 and 8; with 5 and 5
      // the filter is marked irrelevant.
      if (lower != null && upper != null && lower != upper) {
        model.MinValue = _minValue;
        model.MaxValue = _maxValue;
        model.LowerValue = lower.Value;
        model.UpperValue = upper.Value;
        isRelevant = true;
        return;
      }

      isRelevant = false;
    }

    public override bool IsApplicable() {
      return _minValue != null || _maxValue != null;
    }

    public override void SetValue(object raw) {
      Dictionary<string, object> rawDict = raw as Dictionary<string, object>;
      if (rawDict != null) {
        // A non-dictionary raw value keeps the previous bounds, while a dictionary always replaces
        // both.
        _minValue = GetValue("min", rawDict);
        _maxValue = GetValue("max", rawDict);
      }
    }

    public override Expression<Func<AttributeValue, bool>> GetAttributesConditions() {
      // Both bounds are set, so the predicate keeps values from min to max, with both ends
      // included.
      if (_minValue != null && _maxValue != null)
        return av => av.IntValue.Value >= _minValue.Value && av.IntValue.Value <= _maxValue.Value;
      if (_minValue != null || _maxValue == null)
        return av => av.IntValue.Value >= _minValue.Value;

      return av => av.IntValue.Value <= _maxValue.Value;
    }
  }
}
