/*
 * Passes a single catalog code string to a view.
 */
namespace Melreza.WebStore.Yosemite.Web.Models.Shared
{
    public class BrandingViewModel
    {
        public string CatalogCode { get; set; }
    }
}
