/*
 * Marks the response of every decorated action as not cacheable before the action runs.
 */
using System.Web;
using System.Web.Mvc;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Web.Mvc
{
    public class NoCacheAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            filterContext.HttpContext.Response.Cache.SetCacheability(HttpCacheability.NoCache);
        }
    }
}
