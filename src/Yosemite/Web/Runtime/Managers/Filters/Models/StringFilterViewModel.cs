/*
 * Carries the single text value of a string attribute filter.
 */
namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers.Filters.Models
{
    public class StringFilterViewModel : DynamicFilter<StringFilterViewModel>.DynamicFilterModel
    {
        public string Value { get; set; }
    }
}
