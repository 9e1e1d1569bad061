/*
 * Carries a decimal range: LowerValue and UpperValue default to 0, while MinValue and MaxValue may
 * stay null.
 */
namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers.Filters.Models
{
    public class DecimalFilterViewModel : DynamicFilter<DecimalFilterViewModel>.DynamicFilterModel
    {
        public decimal LowerValue { get; set; }

        public decimal UpperValue { get; set; }

        public decimal? MinValue { get; set; }

        public decimal? MaxValue { get; set; }
    }
}
