/*
 * Handles application start and stop. It logs each event through the ILogger from MVC's dependency
 * resolver and, on start, registers areas, routes, bundles, global filters and view engines.
 */
using System.Web;
using System.Web.Hosting;
using System.Web.Mvc;
using System.Web.Routing;
using Melreza.WebStore.Client;
using Melreza.WebStore.Yosemite.Web.App_Start;
using DependencyResolver = System.Web.Mvc.DependencyResolver;

namespace Melreza.WebStore.Yosemite.Web
{
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            var logger = DependencyResolver.Current.GetService<ILogger>();
            logger.Log(LogLevel.Info, "Application is starting");
            // Areas are registered before the main routes, so their routes are matched first.
            AreaRegistration.RegisterAllAreas();
            RouteConfig.RegisterRoutes(RouteTable.Routes);
            BundleConfig.RegisterBundles(System.Web.Optimization.BundleTable.Bundles);
            FilterConfig.RegisterGlobalFilters(GlobalFilters.Filters);
            ViewEngineConfig.RegisterViewEngines(ViewEngines.Engines);            
        }

        protected void Application_Stop()
        {
            var logger = DependencyResolver.Current.GetService<ILogger>();
            // Records the host's shutdown reason along with the stop message.
            logger.Log(LogLevel.Info, string.Format("Application is stoping. ShutdownReason : {0}", HostingEnvironment.ShutdownReason));

        }
    }
}
