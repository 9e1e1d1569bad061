/*
 * Lets MVC select the decorated action only for Ajax requests, so a plain request finds no
 * matching action through it.
 */
using System.Reflection;
using System.Web.Mvc;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Web.Mvc
{
    public class AjaxOnlyAttribute : ActionMethodSelectorAttribute
    {
        public override bool IsValidForRequest(ControllerContext controllerContext, MethodInfo methodInfo)
        {
            return controllerContext.Controller.ControllerContext.HttpContext.Request.IsAjaxRequest();
        }
    }
}
