/*
 * Carries a URL, title and alternative text for rendering an image. The values come either from
 * plain strings or from a file record.
 */
using Melreza.WebStore.Client;
using Melreza.WebStore.Services.Contract.Data.Store;

namespace Melreza.WebStore.Yosemite.Web.Models.Shared
{
    /// <summary>
    /// Image data for views. Initialization goes through Initialize so every constructor sets the
    /// same three fields.
    /// </summary>
    public class ImageViewModel
    {
        public string Url { get; set; }

        public string Title { get; set; }

        public string AlternativeText { get; set; }

        public void Initialize(string url, string title, string alternateText)
        {
            Url = url;
            Title = title;
            AlternativeText = alternateText;
        }

        /// <summary>
        /// Title stays null with this overload.
        /// </summary>
        public ImageViewModel(string url, string alternateText)
        {
            Initialize(url, null, alternateText);
        }

        public ImageViewModel(string url, string title, string alternateText)
        {
            Initialize(url, title, alternateText);
        }

        /// <summary>
        /// A null file leaves all three properties null. The file's own alternate text wins, and
        /// the argument is used only when the file's is null or empty, e.g. empty file text with
        /// "Logo" gives "Logo".
        /// </summary>
        public ImageViewModel(FileDetail file, string alternateText)
        {
            if (file != null)
            {
                Initialize(file.Path, file.Title, string.IsNullOrEmpty(file.AlternateText) ? alternateText : file.AlternateText);
            }
        }

        /// <summary>
        /// Same mapping as the FileDetail overload, for a File record.
        /// </summary>
        public ImageViewModel(File file, string alternateText)
        {
            if (file != null)
            {
                Initialize(file.Path, file.Title, string.IsNullOrEmpty(file.AlternateText) ? alternateText : file.AlternateText);
            }
        }

    }
}
