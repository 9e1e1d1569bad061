namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers
{
    /// <summary>
    /// Images manager interface
    /// </summary>
    public interface IImagesManager
    {
        /// <summary>
        /// Gets an absolute image URL.
        /// If the image URL in spec-trans is a relative URL, it returns an absolute URL loaded from portal URI.
        /// </summary>
        /// <param name="url">The image url from spec-trans</param>
        string GetImageUrl(string url);

        /// <summary>
        /// Gets an absolute image URL.
        /// If the image URL in spec-trans is a relative URL, it returns an absolute URL loaded from portal URI.
        /// </summary>
        /// <param name="url">The image url from spec-trans</param>
        /// <param name="maxWidth">Maximum width of the image to download from WCM</param>
        string GetImageUrl(string url, int maxWidth);
    }
}
