/*
 * Holds a single URL string for a view.
 */
namespace Melreza.WebStore.Yosemite.Web.Models.Shared
{
    public class NoContentItemsViewModel
    {
        public string Url { get; set; }
    }
}
