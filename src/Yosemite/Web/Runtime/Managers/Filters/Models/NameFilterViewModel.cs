/*
 * Holds the product-name text for the name filter, labelled from the NameDisplay resource.
 */
using System.ComponentModel.DataAnnotations;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers.Filters.Models
{
    public class NameFilterViewModel
    {
        [Display(ResourceType = typeof(Resources.Runtime.Models.Filters.NameFilterViewModel), Name = "NameDisplay")]
        public string Name { get; set; }
    }
}
