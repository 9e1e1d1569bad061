/*
 * Replaces every registered view engine with a single Razor engine whose view, partial view and
 * layout search lists begin with the theme's folders, followed by the engine's default locations.
 */
using System.Linq;
using System.Web.Mvc;
using Melreza.WebStore.Yosemite.Web.Runtime.Configuration;

namespace Melreza.WebStore.Yosemite.Web.App_Start
{
    /// <summary>
    /// Views are looked up under the configured theme (~/Themes/{theme}/Views) first, then at their default places.
    /// </summary>
    public static class ViewEngineConfig
    {
        public static void RegisterViewEngines(ViewEngineCollection viewEngines)
        {
            // The theme is read once at startup, so changing it takes effect only when view
            // engines are registered again.
            var theme = DependencyResolver.Current.GetService<YosemiteConfiguration>().Theme;
            var engine = new RazorViewEngine();
            // {1} is the controller name and {0} the view name. With theme "Blue",
            // HomeController's Index view is sought first at
            // ~/Themes/Blue/Views/Home/Index.cshtml, then under ~/Themes/Blue/Views/Shared.
            var themed = new[] { "~/Themes/" + theme + "/Views/{1}/{0}.cshtml", "~/Themes/" + theme + "/Views/Shared/{0}.cshtml" };
            engine.ViewLocationFormats = themed.Concat(engine.ViewLocationFormats).ToArray();
            engine.PartialViewLocationFormats = themed.Concat(engine.PartialViewLocationFormats).ToArray();
            engine.MasterLocationFormats = themed.Concat(engine.MasterLocationFormats).ToArray();
            // Clearing removes the engines MVC registers by default, so this Razor engine is the
            // only one that searches for views.
            viewEngines.Clear();
            viewEngines.Add(engine);
        }
    }
}
