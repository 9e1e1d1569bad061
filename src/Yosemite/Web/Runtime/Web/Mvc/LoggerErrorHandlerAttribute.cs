/*
 * Logs each unhandled action exception at error level through the ILogger from the dependency
 * resolver, then lets the standard HandleErrorAttribute handling produce the error result.
 */
using System;
using System.Web.Mvc;
using Melreza.WebStore.Client;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Web.Mvc
{
    public class LoggerErrorHandlerAttribute : HandleErrorAttribute
    {
        public override void OnException(ExceptionContext filterContext)
        {
            if (filterContext == null)
                throw new ArgumentNullException("filterContext");

            // Child actions, and exceptions already handled by another filter, are skipped: they
            // are neither logged nor handled here.
            if (filterContext.IsChildAction || filterContext.ExceptionHandled)
                return;

            if (filterContext.Exception == null)
                return;

            //We logged the exception
            ILogger logger = System.Web.Mvc.DependencyResolver.Current.GetService<ILogger>();
            logger.Log(LogLevel.Error, filterContext.Exception.ToString());

            //And let the standard behavior to proceed
            base.OnException(filterContext);
        }
    }
}
