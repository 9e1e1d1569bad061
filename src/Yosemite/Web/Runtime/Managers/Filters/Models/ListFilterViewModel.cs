/*
 * Holds the selected list code and the dropdown items for a list attribute filter.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers.Filters.Models
{
    public class ListFilterViewModel : DynamicFilter<ListFilterViewModel>.DynamicFilterModel
    {
        private IEnumerable<SelectListItem> _values;

        /// <summary>
        /// This is a public field, not a property, holding the selected code.
        /// </summary>
        public string Value;

        public IEnumerable<SelectListItem> Values
        {
            get
            {
                // Swapping null for an empty sequence means the getter never returns null.
                if (_values == null)
                {
                    Values = Enumerable.Empty<SelectListItem>();
                }
                return _values;
            }
            set { _values = value; }
        }
    }
}
