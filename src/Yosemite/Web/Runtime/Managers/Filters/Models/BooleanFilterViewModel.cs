/*
 * Carries a three-state filter value, with null meaning unset.
 */
namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers.Filters.Models
{
    public class BooleanFilterViewModel : DynamicFilter<BooleanFilterViewModel>.DynamicFilterModel
    {
        public bool? Value { get; set; }
    }
}
