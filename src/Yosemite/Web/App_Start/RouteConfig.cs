/*
 * Builds the route table at startup, in this order: the .axd ignore rule, then routes from every
 * IRouteProvider, then the storefront routes. MVC tries routes in registration order, so provider
 * routes are matched before the storefront ones. Among the storefront routes, the culture-prefixed
 * Home route is tried before Product, Category, Brand, Catalog and finally Default.
 */
using System.Linq;
using System.Web.Mvc;
using System.Web.Routing;
using Melreza.WebStore.Yosemite.Web.Runtime.Providers;

namespace Melreza.WebStore.Yosemite.Web.App_Start
{
    /// <summary>
    /// Storefront URLs start with the culture (e.g. "/en-US/Catalog/All"); only the bare root serves the home page
    /// without it.
    /// </summary>
    public static class RouteConfig
    {
        /// <summary>
        /// System.Web.Routing anchors constraints and matches them ignoring case. So "en-US" and
        /// "fr-fr" pass, while "en" or "eng-US" do not and fall through to later routes.
        /// </summary>
        private const string Culture = "[a-z]{2}-[a-z]{2}";

        public static void RegisterRoutes(RouteCollection routes)
        {
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");

            // Each provider appends its routes directly into the collection, ahead of every
            // storefront route below.
            foreach (var routeProvider in DependencyResolver.Current.GetServices<IRouteProvider>())
            {
                routeProvider.AppendRoutes(routes);
            }

            // A catalog code that is a controller name would hide that controller's index.
            var controllers = string.Join("|", typeof(RouteConfig).Assembly.GetTypes()
                .Where(t => typeof(IController).IsAssignableFrom(t) && !t.IsAbstract && t.Name.EndsWith("Controller"))
                .Select(t => t.Name.Substring(0, t.Name.Length - "Controller".Length)));

            // The negative lookahead rejects a segment that is exactly a controller name. For
            // example, if a SearchController exists, "/en-US/Search" skips this route and reaches
            // Default, while "/en-US/SPRING" goes to Home/Index with catalogCode "SPRING".
            routes.MapRoute("Home", "{culture}/{catalogCode}", new { controller = "Home", action = "Index", catalogCode = UrlParameter.Optional }, new { culture = Culture, catalogCode = "(?!(" + controllers + ")$).*" });
            routes.MapRoute("Root", "", new { controller = "Home", action = "Index" });
            // "/en-us/Product/MAIN/AB12" reaches Catalog/Product with catalogCode "MAIN", sku
            // "AB12" and no path. Path, like Category's trailing segments, is optional.
            routes.MapRoute("Product", "{culture}/Product/{catalogCode}/{sku}/{path}", new { controller = "Catalog", action = "Product", path = UrlParameter.Optional }, new { culture = Culture });
            routes.MapRoute("Category", "{culture}/Category/{catalogCode}/{categoryCode}/{name}/{path}", new { controller = "Catalog", action = "Category", name = UrlParameter.Optional, path = UrlParameter.Optional }, new { culture = Culture });
            routes.MapRoute("Brand", "{culture}/Brand/{brandCode}", new { controller = "Catalog", action = "Brand" }, new { culture = Culture });
            routes.MapRoute("Catalog", "{culture}/Catalog/{catalogCode}/{name}", new { controller = "Catalog", action = "Catalog" }, new { culture = Culture });
            // Last because it matches almost any culture-prefixed URL and would hide the specific
            // routes above.
            routes.MapRoute("Default", "{culture}/{controller}/{action}/{id}", new { controller = "Home", action = "Index", id = UrlParameter.Optional }, new { culture = Culture });
        }
    }
}
