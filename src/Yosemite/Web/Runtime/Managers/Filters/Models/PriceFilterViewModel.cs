/*
 * Carries a whole-number price range: LowerPrice and UpperPrice default to 0, while MinPrice and
 * MaxPrice are nullable and labelled from resources.
 */
using System.ComponentModel.DataAnnotations;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers.Filters.Models
{
    public class PriceFilterViewModel
    {
        public int LowerPrice { get; set; }

        public int UpperPrice { get; set; }

        [Display(ResourceType = typeof(Resources.Runtime.Models.Filters.PriceFilterViewModel), Name = "MinPriceDisplay")]
        public int? MinPrice { get; set; }

        [Display(ResourceType = typeof(Resources.Runtime.Models.Filters.PriceFilterViewModel), Name = "MaxPriceDisplay")]
        public int? MaxPrice { get; set; }
    }
}
