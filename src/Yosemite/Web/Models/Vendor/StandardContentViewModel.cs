/*
 * Describes a standard content page by code, titles and body, with a no-content flag and nested
 * SEO metadata.
 */
namespace Melreza.WebStore.Yosemite.Web.Models.Vendor
{
    public class StandardContentViewModel
    {
        public string Code { get; set; }

        public string Title { get; set; }

        public string SubTitle { get; set; }

        public string Content { get; set; }

        public bool NoContentItems { get; set; }

        public StandardContentSEOViewModel StandardContentSEO { get; set; }
    }
}
