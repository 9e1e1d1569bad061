/*
 * Adds LoggerErrorHandlerAttribute to the global filter collection, so it wraps every MVC
 * controller action.
 */
using System.Web.Mvc;
using Melreza.WebStore.Yosemite.Web.Runtime.Web.Mvc;

namespace Melreza.WebStore.Yosemite.Web.App_Start
{
    public static class FilterConfig
    {
        public static void RegisterGlobalFilters(GlobalFilterCollection filters)
        {
            filters.Add(new LoggerErrorHandlerAttribute());
        }
    }
}
