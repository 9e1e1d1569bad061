/* Stands in for the HTTP application plugin of Ninject.MVC5 (not available), which gives Ninject.Web.Common's
   InRequestScope the current request as its scope; without such a plugin InRequestScope is transient. */
using System.Web;
using Ninject.Components;
using Ninject.Web.Common;

namespace Ninject.Web.Mvc
{
    public class RequestScopePlugin : NinjectComponent, INinjectHttpApplicationPlugin
    {
        public object RequestScope
        {
            get { return HttpContext.Current; }
        }

        public void Start()
        {
        }

        public void Stop()
        {
        }
    }
}
