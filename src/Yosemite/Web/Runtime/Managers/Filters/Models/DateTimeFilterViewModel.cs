/*
 * Carries a date range for a date attribute filter, with display labels taken from resources.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers.Filters.Models
{
    public class DateTimeFilterViewModel : DynamicFilter<DateTimeFilterViewModel>.DynamicFilterModel
    {
        [Display(ResourceType = typeof(Resources.Runtime.Models.Filters.DateTimeFilterViewModel), Name = "MinDateDisplay")]
        public DateTimeOffset? MinDate { get; set; }

        [Display(ResourceType = typeof(Resources.Runtime.Models.Filters.DateTimeFilterViewModel), Name = "MaxDateDisplay")]
        public DateTimeOffset? MaxDate { get; set; }

        /// <summary>
        /// LowerDate and UpperDate are not nullable, so they hold default(DateTimeOffset) until
        /// assigned, unlike the optional MinDate and MaxDate.
        /// </summary>
        public DateTimeOffset LowerDate { get; set; }

        public DateTimeOffset UpperDate { get; set; }
    }
}
