/*
 * Holds the values for a page's Open Graph meta tags: culture, site name, type, URL, title, image
 * path and description.
 */
namespace Melreza.WebStore.Yosemite.Web.Models.Shared
{
    public class OpenGraphViewModel
    {
        public string Culture { get; set; }

        public string SiteName { get; set; }

        public string Type { get; set; }

        public string Url { get; set; }

        public string Title { get; set; }

        public string ImagePath { get; set; }

        public string Description { get; set; }
    }
}
