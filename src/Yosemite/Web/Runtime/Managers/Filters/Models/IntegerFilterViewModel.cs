/*
 * Carries an integer range: LowerValue and UpperValue default to 0, while MinValue and MaxValue
 * may stay null.
 */
namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers.Filters.Models
{
    public class IntegerFilterViewModel : DynamicFilter<IntegerFilterViewModel>.DynamicFilterModel
    {
        public int LowerValue { get; set; }

        public int UpperValue { get; set; }

        public int? MinValue { get; set; }

        public int? MaxValue { get; set; }
    }
}
