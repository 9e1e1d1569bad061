/*
 * Gates every request on whether setup has been completed: until SetupConfigurationHelper reports
 * the store configured, pages outside /Setup redirect to the setup wizard, and afterwards setup
 * pages redirect home. Start registers the module, Init hooks BeginRequest, and static asset paths
 * are exempt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime.Helpers;

namespace Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime.Web
{
    public class SetupModule : IHttpModule
    {
        /// <summary>
        /// Matched as case-insensitive prefixes, so paths such as /Themes or /ContentX are exempt
        /// too; the list covers the setup bundles and area files the setup pages load.
        /// </summary>
        private static IEnumerable<string> _excludedPaths = new []
            {
                "/Theme",
                "/Scripts",
                "/Setup/Scripts",
                "/Setup/Styles",
                "/Content",
                "/Areas/Setup"
            };
        
        public static void Start()
        {
            HttpApplication.RegisterModule(typeof(SetupModule));
        }

        private void context_BeginRequest(object sender, EventArgs e)
        {
            var context = (HttpApplication)sender;
            // Strips the application's virtual root, e.g. /store/Setup/Summary under /store
            // becomes /Setup/Summary, so every check sees an app-relative path.
            var path = context.Request.ApplicationPath == "/" ?
                context.Request.Url.LocalPath :
                context.Request.Url.LocalPath.Substring(context.Request.ApplicationPath.Length);


            if (!_excludedPaths.Any(p => path.StartsWith(p, StringComparison.OrdinalIgnoreCase)))
            {
                var isSetup = path.StartsWith("/Setup", StringComparison.OrdinalIgnoreCase);
                var helper = DependencyResolver.Current.GetService<SetupConfigurationHelper>();

                if (isSetup && helper.IsConfigured)
                {
                    // After configuration, only AJAX requests and paths ending in /Summary still
                    // reach setup.
                    if (!string.Equals(context.Request.Headers["X-Requested-With"], "XMLHttpRequest", StringComparison.OrdinalIgnoreCase))
                    {
                        if (!path.EndsWith("/Summary", StringComparison.OrdinalIgnoreCase))
                        {
                            context.Response.Redirect("~/");
                        }
                    }
                }
                else if (!isSetup && !helper.IsConfigured)
                {
                    context.Response.Redirect("~/Setup");
                }
            }
        }

        public void Init(HttpApplication context)
        {
            context.BeginRequest += context_BeginRequest;
        }

        public void Dispose()
        {
        }


    }
}
