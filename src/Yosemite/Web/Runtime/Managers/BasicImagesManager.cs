namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers
{
    using Melreza.WebStore.Client;

    /// <summary>
    /// An implementation of <see cref="IImagesManager"/> which returns the image url unchanged.
    /// </summary>
    public class BasicImagesManager : IImagesManager
    {
        /// <summary>
        /// Gets the image url.
        /// </summary>
        /// <param name="url">The url.</param>
        /// <returns>
        /// Returns the image url.
        /// </returns>
        public string GetImageUrl(string url)
        {
            // The address is returned exactly as given, including null, so callers see their input
            // unchanged.
            return url;
        }

        /// <summary>
        /// Gets the image url.
        /// </summary>
        /// <param name="url">The url.</param>
        /// <param name="maxWidth">Maximum width of the image.</param>
        /// <returns>
        /// Returns the image url.
        /// </returns>
        public string GetImageUrl(string url, int maxWidth)
        {
            // maxWidth is accepted to satisfy IImagesManager but has no effect; no resized variant
            // is produced.
            return url;
        }
    }
}
