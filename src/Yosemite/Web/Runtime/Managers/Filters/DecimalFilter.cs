/*
 * Filters attribute values by a decimal range and fills the model for a numeric range picker.
 * SetValue takes "min" and "max" from a dictionary, either as boxed decimals or as strings.
 * IsApplicable is true once either bound is set, and GetAttributesConditions turns the bounds into
 * a predicate. FillModel gets the smallest and largest stored decimals through GetOrAdd and marks
 * the filter relevant only when they differ.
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
  public class DecimalFilter : DynamicFilter<DecimalFilterViewModel> {
    private decimal? _minValue;
    private decimal? _maxValue;

    /// <summary>
    /// A boxed decimal is used as is, and a string is parsed with decimal.TryParse under the
    /// current culture. Any other type, a missing key or an unparsable string gives null.
    /// </summary>
    private decimal? GetValue(string key, Dictionary<string, object> values) {
      if(values.ContainsKey(key)) {
        object val = values[key];
        if(val is decimal) {
          return (decimal)val;
        } else {
          decimal result;
          if(val is string && decimal.TryParse((string)val, out result)) {
            return result;
          }
        }
      }
      return null;
    }

    public DecimalFilter(ICacheManager cacheManager,
                         ICatalogServiceClient catalogServiceClient,
                         Attribute attribute) :
      base(cacheManager,
           catalogServiceClient,
           attribute) {
    }

    public override void FillModel(IQueryable<AttributeValue> values,
                                   DecimalFilterViewModel model,
                                   out bool isRelevant) {
      // The stored minimum and maximum are requested through GetOrAdd under the keys "LowerValue"
      // and "UpperValue".
      decimal? lower = GetOrAdd(() => values.Min(av => av.DecimalValue), "LowerValue");
      decimal? upper = GetOrAdd(() => values.Max(av => av.DecimalValue), "UpperValue");

      // Equal bounds, such as every product sharing one value, leave nothing to slide between, so
      // the filter is marked irrelevant and the model is left unchanged.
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
        // Each call overwrites both bounds, so a missing "max" clears a max set earlier.
        _minValue = GetValue("min", rawDict);
        _maxValue = GetValue("max", rawDict);
      }
    }

    public override Expression<Func<AttributeValue, bool>> GetAttributesConditions() {
      // When both bounds are set, the range is inclusive at both ends: min 10 and max 20 keep 10,
      // 15 and 20.
      if (_minValue != null && _maxValue != null)
        return av => av.DecimalValue.Value >= _minValue.Value && av.DecimalValue.Value <= _maxValue.Value;
      if (_minValue != null || _maxValue == null)
        return av => av.DecimalValue.Value >= _minValue.Value;
      
      return av => av.DecimalValue.Value <= _maxValue.Value;
    }
  }
}
