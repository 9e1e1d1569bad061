/*
 * Implements the route provider contract but appends no routes to the collection.
 */
using System.Web.Routing;
using Melreza.WebStore.Yosemite.Web.Runtime.Providers;

namespace Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime.Providers
{
    public class SetupRouteProvider : IRouteProvider
    {
        public void AppendRoutes(RouteCollection routes)
        {
        }
    }
}
