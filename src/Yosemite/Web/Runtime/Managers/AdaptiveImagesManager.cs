/*
 * Rewrites image URLs to point at a pre-sized copy under a "resized/<width>" folder. The width is
 * the configured width nearest to the client's "dimension" cookie, or nearest to a maximum the
 * caller passes in. The width list comes from the remote adaptive images service and is cached
 * under the "ImagesConfiguration" key, so only a cache miss calls the service. Whether widths
 * exist, the cookie value and the default best fit are each held in a Lazy field and computed at
 * most once per instance, on first use.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Melreza.WebStore.Client.Melreza_WebStore_Extensions_AdaptiveImages;
using Melreza.WebStore.Yosemite.Web.Runtime.Cache;
using Melreza.WebStore.Yosemite.Web.Runtime.Configuration;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers
{
    public class AdaptiveImagesManager : IImagesManager
    {
        private const string ResizedFolderName = "resized";
        private const string DimensionCookieName = "dimension";

        private readonly UrlHelper _urlHelper;
        private readonly HttpContext _httpContext;
        private readonly ICacheManager _cacheManager;
        private readonly IStoreContextManager _storeContextManager;

        private readonly YosemiteConfiguration _yosemiteConfiguration;
        private readonly AdaptiveImagesServices _adaptiveImagesServices;

        /// <summary>
        /// Reading this can call the remote configuration service when the cache has no entry.
        /// </summary>
        private Lazy<bool> _hasWidths;
        private Lazy<int> _bestFitDimension;
        private Lazy<int?> _dimension;

        public AdaptiveImagesManager(IStoreContextManager storeContextManager,
            AdaptiveImagesServices adaptiveImagesServices, ICacheManager cacheManager,
            HttpContext httpContext, YosemiteConfiguration yosemiteConfiguration)
        {
            _httpContext = httpContext;
            _cacheManager = cacheManager;
            _storeContextManager = storeContextManager;
            _yosemiteConfiguration = yosemiteConfiguration;

            _adaptiveImagesServices = adaptiveImagesServices;

            _hasWidths = new Lazy<bool>(HasWidths);
            _dimension = new Lazy<int?>(GetDimension);
            _bestFitDimension = new Lazy<int>(GetBestFitDimension);

            _urlHelper = new UrlHelper(_httpContext.Request.RequestContext);
        }

        private bool HasWidths()
        {
            return ImagesConfiguration.Widths.Any();
        }

        private int? GetDimension()
        {
            // Returns null when the cookie is absent or its value does not parse as an int.
            var cookie = _httpContext.Request.Cookies.Get(DimensionCookieName);
            int dimension;
            if (cookie != null && int.TryParse(cookie.Value, out dimension))
            {
                return dimension;
            }

            return null;
        }

        /// <summary>
        /// Picks the width closest to dimension; on a tie the smaller width wins, because entries
        /// with a negative difference sort first. With widths 320, 640 and 960 and a dimension of
        /// 480, the differences are -160, 160 and 480, so 320 is returned. With no widths it
        /// throws, so callers check _hasWidths first.
        /// </summary>
        private int GetBestFitDimension(int dimension)
        {
            if (_hasWidths.Value)
            {
                return ImagesConfiguration.Widths
                                          .Select(width => new
                                          {
                                              Width = width,
                                              Difference = width - dimension
                                          })
                                          .OrderBy(o => Math.Abs(o.Difference))
                                          .ThenByDescending(o => o.Difference < 0)
                                          .First()
                                          .Width;
            }

            throw new InvalidOperationException();
        }

        private int GetBestFitDimension()
        {
            // With no parseable cookie, 960 is the target.
            return GetBestFitDimension(_dimension.Value != null ? _dimension.Value.Value : 960);
        }

        /// <summary>
        /// Empty URLs and the default product image (resolved through UrlHelper.Content and
        /// compared ignoring case) are returned unchanged. Otherwise "/img/p/shoe.jpg" at 640
        /// becomes "/img/p/resized/640/shoe.jpg", and a URL with no slash, "shoe.jpg", gets an
        /// empty prefix and becomes "/resized/640/shoe.jpg".
        /// </summary>
        private string GenerateUrl(string url, int dimension)
        {
            if (!string.IsNullOrEmpty(url) &&
                !string.Equals(_urlHelper.Content(_yosemiteConfiguration.ProductDefaultImagePath), url, StringComparison.OrdinalIgnoreCase))
            {
                string pathPrefix;
                string fileName;

                var loc = url.LastIndexOf("/", StringComparison.OrdinalIgnoreCase);
                if (loc == -1)
                {
                    fileName = url;
                    pathPrefix = string.Empty;
                }
                else
                {
                    pathPrefix = url.Substring(0, loc);
                    fileName = url.Substring(loc + 1);
                }

                url = string.Join("/", new object[]
                                           {
                                               pathPrefix, ResizedFolderName, dimension, fileName
                                           });
            }
            return url;
        }

        public Melreza.WebStore.Client.Melreza_WebStore_Extensions_AdaptiveImages.Configuration ImagesConfiguration
        {
            get {
                return this._cacheManager.GetOrAdd(this.GetImagesConfiguration, new Key[]{ new Key("ImagesConfiguration")});
            }
        }

        private Melreza.WebStore.Client.Melreza_WebStore_Extensions_AdaptiveImages.Configuration GetImagesConfiguration()
        {
            return this._adaptiveImagesServices.GetConfiguration();
        }

        public string GetImageUrl(string url)
        {
            if (!_hasWidths.Value)
            {
                return url;
            }

            return GenerateUrl(url, _bestFitDimension.Value);
        }

        public string GetImageUrl(string url, int maxWidth)
        {
            // The cookie dimension lowers the cap only when it is smaller than maxWidth. The
            // result is the nearest configured width, which can exceed the cap: with widths 320
            // and 640 and a cap of 500, the result is 640.
            if (_dimension.Value != null && _dimension.Value.Value < maxWidth)
            {
                maxWidth = _dimension.Value.Value;
            }

            if (!_hasWidths.Value)
            {
                return url;
            }

            return GenerateUrl(url, GetBestFitDimension(maxWidth));
        }
    }
}
