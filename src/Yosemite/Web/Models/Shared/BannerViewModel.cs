/*
 * Describes one banner: link target, content, whether to open a new tab, and image.
 */
namespace Melreza.WebStore.Yosemite.Web.Models.Shared
{
    public class BannerViewModel
    {
        public string Url { get; set; }

        public string Content { get; set; }

        public bool NewTab { get; set; }

        public ImageViewModel Image { get; set; }
    }
}
