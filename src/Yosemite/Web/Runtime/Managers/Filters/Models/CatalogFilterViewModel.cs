/*
 * Holds the selected catalog and the options for a catalog filter dropdown.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web.Mvc;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers.Filters.Models
{
    public class CatalogFilterViewModel
    {
        private IEnumerable<SelectListItem> _catalogs;

        [Display(ResourceType = typeof(Resources.Runtime.Models.Filters.CatalogFilterViewModel), Name = "CatalogDisplay")]
        public string Catalog { get; set; }

        public IEnumerable<SelectListItem> Catalogs
        {
            get
            {
                // Swapping null for an empty sequence means the getter never returns null, even
                // after Catalogs is set to null.
                if (_catalogs == null)
                {
                    Catalogs = Enumerable.Empty<SelectListItem>();
                }
                return _catalogs;
            }
            set { _catalogs = value; }
        }
    }
}
