using System.Web.Routing;
namespace Melreza.WebStore.Yosemite.Web.Runtime.Providers
{
    /// <summary>
    /// Route provider interface
    /// </summary>
    public interface IRouteProvider
    {
        /// <summary>
        /// Appends routes to the route collection
        /// </summary>
        /// <param name="routes">Collection to which routes are added</param>
        void AppendRoutes(RouteCollection routes);
    }
}
