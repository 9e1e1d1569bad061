/*
 * Fills the bundle collection in three passes. First comes one style bundle for the configured
 * theme, plus the shared theme folder if present. Next come script bundles from every registered
 * script bundle provider, each passed through every appender. Last, bundles from general bundle
 * providers are added unchanged. Providers, appenders and configuration all come from the MVC
 * dependency resolver, so the output depends on what is registered there.
 */
using Melreza.WebStore.Yosemite.Web.Runtime.Configuration;
using Melreza.WebStore.Yosemite.Web.Runtime.Providers;
using Melreza.WebStore.Yosemite.Web.Runtime.Web.Optimization;
using System.Web.Mvc;
using System.Web.Optimization;

namespace Melreza.WebStore.Yosemite.Web
{
    public static class BundleConfig
    {
        public static void RegisterBundles(BundleCollection bundles)
        {
            var scriptBundleProviders = DependencyResolver.Current.GetServices<IScriptBundleProvider>();
            var scriptBundleAppenders = DependencyResolver.Current.GetServices<IScriptBundleAppender>();
            var configuration = DependencyResolver.Current.GetService<YosemiteConfiguration>();

            // Themes
            Bundle styleBundle = new StyleBundle("~/Styles").IncludeDirectory(string.Format("~/Themes/{0}/", configuration.Theme), "*.css", true);
            // Shared styles are optional and are included after the theme's files, so they appear
            // later in the bundle.
            if (BundleTable.VirtualPathProvider.DirectoryExists("~/Themes/_Shared/"))
                styleBundle = styleBundle.IncludeDirectory("~/Themes/_Shared/", "*.css", true);
            // Inserted at index 0 so URL rewriting runs before any transform already in the list.
            styleBundle.Transforms.Insert(0, new CssUrlRewriter());
            bundles.Add(styleBundle);

            foreach (var bundleProvider in scriptBundleProviders)
            {
                var theBundles = bundleProvider.GetBundles();
                foreach (var theBundle in theBundles)
                {
                    // Every appender modifies the bundle before it is added to the collection, so
                    // their changes are part of what gets registered.
                    foreach (var appender in scriptBundleAppenders)
                    {
                        appender.Append(theBundle);
                    }
                    bundles.Add(theBundle);
                }
            }

            // The setup area's styles and scripts
            foreach (var bundleProvider in DependencyResolver.Current.GetServices<IBundleProvider>())
            {
                foreach (var theBundle in bundleProvider.GetBundles())
                {
                    bundles.Add(theBundle);
                }
            }
        }
    }
}
