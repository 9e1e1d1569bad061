/*
 * Holds the selected brand and the options for a brand filter dropdown.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web.Mvc;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers.Filters.Models
{
    public class BrandFilterViewModel
    {
        private IEnumerable<SelectListItem> _brands;

        [Display(ResourceType = typeof(Resources.Runtime.Models.Filters.BrandFilterViewModel), Name = "BrandDisplay")]
        public string Brand { get; set; }

        public IEnumerable<SelectListItem> Brands
        {
            get
            {
                // Swapping null for an empty sequence means the getter never returns null, even
                // after Brands is set to null.
                if (_brands == null)
                {
                    Brands = Enumerable.Empty<SelectListItem>();
                }
                return _brands;
            }
            set { _brands = value; }
        }
    }
}
