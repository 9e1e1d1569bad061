/*
 * Passes a single debug flag to a view.
 */
namespace Melreza.WebStore.Yosemite.Web.Models.Shared
{
    public class InitializationViewModel
    {
        public bool Debug { get; set; }
    }
}
