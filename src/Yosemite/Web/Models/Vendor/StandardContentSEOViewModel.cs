/*
 * Holds the meta title and meta description for a standard content page.
 */
namespace Melreza.WebStore.Yosemite.Web.Models.Vendor
{
    public class StandardContentSEOViewModel
    {
        public string MetaTitle { get; set; }

        public string MetaDescription { get; set; }
    }
}
