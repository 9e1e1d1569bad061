/*
 * Supplies the setup area's bundles: a style bundle of every .css file under the setup theme
 * folder, subfolders included, and a script bundle of jQuery, setup scripts and jQuery.mvc
 * scripts; SetupModule exempts both virtual paths from redirection.
 */
using System.Collections.Generic;
using System.Web.Optimization;
using Melreza.WebStore.Yosemite.Web.Runtime.Providers;

namespace Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime.Providers
{
    public class SetupScriptBundleProvider : IBundleProvider
    {
        public IEnumerable<Bundle> GetBundles()
        {
            var setupStyles = new StyleBundle("~/Setup/Styles");
            setupStyles.IncludeDirectory("~/Areas/Setup/Themes/Setup", "*.css", true);
            yield return setupStyles;

            var setupScripts = new ScriptBundle("~/Setup/Scripts");
            setupScripts.Include("~/Scripts/jquery-1.9.1.js")
                        .Include("~/Areas/Setup/Scripts/*.js")
                        .IncludeDirectory("~/Scripts/jQuery.mvc", "*.js", true);
            yield return setupScripts;
        }
    }
}
