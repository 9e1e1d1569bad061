using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Optimization;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Web.Optimization
{
    /// <summary>
    /// Rewrites the relative url() of each style sheet of a bundle against the sheet's own folder, since the
    /// bundle is served from another path.
    /// </summary>
    public class CssUrlRewriter : IBundleTransform
    {
        private static readonly Regex UrlPattern = new Regex(@"url\(\s*(?<quote>['""]?)(?<url>[^'""\)\s]+)\k<quote>\s*\)", RegexOptions.IgnoreCase);

        public void Process(BundleContext context, BundleResponse response)
        {
            response.Content = string.Join(Environment.NewLine, response.Files.Select(file =>
            {
                var directory = VirtualPathUtility.GetDirectory(file.VirtualFile.VirtualPath);
                using (var reader = new StreamReader(file.VirtualFile.Open()))
                {
                    return UrlPattern.Replace(reader.ReadToEnd(), m =>
                    {
                        var url = m.Groups["url"].Value;
                        // Absolute paths, anchors and URLs with a scheme (http:, data:...) stay as they are.
                        if (url.StartsWith("/") || url.StartsWith("#") || url.Contains(":"))
                        {
                            return m.Value;
                        }
                        // A query or fragment (font.eot?#iefix) is kept after the combined path.
                        var path = url.Split('?', '#')[0];
                        return string.Format("url({0}{1}{2}{0})", m.Groups["quote"].Value, VirtualPathUtility.Combine(directory, path), url.Substring(path.Length));
                    });
                }
            }));
        }
    }
}
