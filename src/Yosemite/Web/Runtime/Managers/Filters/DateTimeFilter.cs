/*
 * Filters attribute values by a date range and fills the model for a date-range picker. SetValue
 * reads optional "min" and "max" strings from a dictionary, and IsApplicable is true once either
 * bound has parsed. GetAttributesConditions builds the matching predicate. FillModel gets the
 * earliest and latest stored dates through GetOrAdd under fixed keys and marks the filter relevant
 * only when the two differ.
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
  public class DateTimeFilter : DynamicFilter<DateTimeFilterViewModel> {
    private DateTimeOffset? _minDate;
    private DateTimeOffset? _maxDate;

    /// <summary>
    /// Returns null when the key is missing, the value is not a string, or it does not parse, so
    /// bad input drops that bound without an error.
    /// </summary>
    private DateTimeOffset? Parse(string key, Dictionary<string, object> values) {
      DateTimeOffset result;
      if (values.ContainsKey(key) && DateTimeOffset.TryParse(values[key] as string, out result)) {
        return result;
      }
      return null;
    }

    public DateTimeFilter(ICacheManager cacheManager,
                          ICatalogServiceClient catalogServiceClient,
                          Attribute attribute) :
      base(cacheManager,
           catalogServiceClient,
           attribute) {
    }

    public override bool IsApplicable() {
      return _minDate != null || _maxDate != null;
    }

    public override void SetValue(object raw) {
      Dictionary<string, object> rawDict = raw as Dictionary<string, object>;
      if (rawDict != null) {
        // Both bounds are reassigned from each dictionary, so a key absent from this input clears
        // a bound set earlier; a raw value that is not a dictionary leaves both unchanged.
        _minDate = Parse("min", rawDict);
        _maxDate = Parse("max", rawDict);
      }
    }

    public override void FillModel(IQueryable<AttributeValue> values,
                                   DateTimeFilterViewModel model,
                                   out bool isRelevant) {
      DateTimeOffset? lower = GetOrAdd(() => values.Min(av => av.DateTimeValue), "LowerDate");
      DateTimeOffset? upper = GetOrAdd(() => values.DefaultIfEmpty().Max(av => av.DateTimeValue), "UpperDate");

      // With no dates, or with a single distinct date (lower equals upper), there is no range to
      // pick, so the model is left untouched and the filter is marked irrelevant.
      if(lower != null && upper != null && lower != upper) {
        model.MinDate = _minDate;
        model.MaxDate = _maxDate;
        model.LowerDate = lower.Value;
        model.UpperDate = upper.Value;
        isRelevant = true;
        return;
      }

      isRelevant = false;
    }

    public override Expression<Func<AttributeValue, bool>> GetAttributesConditions() {
      DateTimeOffset? maxDate = _maxDate;
      // Moves the upper bound to the last second of its day so a date-only max includes that whole
      // day; for example, a max at midnight becomes 23:59:59 on the same day.
      if (maxDate != null)
        maxDate = maxDate.Value.AddDays(1).AddSeconds(-1);

      // When both bounds are set, the range is inclusive at both ends and uses the adjusted end of
      // day.
      if (_minDate != null && maxDate != null)
        return av => av.DateTimeValue.Value >= _minDate.Value && av.DateTimeValue.Value <= maxDate.Value;

      if (_minDate != null || maxDate == null)
        return av => av.DateTimeValue.Value >= _minDate.Value;

      return av => av.DateTimeValue.Value <= maxDate.Value;
    }
  }
}
