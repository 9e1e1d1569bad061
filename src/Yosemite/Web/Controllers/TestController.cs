/*
 * Passes the user context manager, notifier and configuration to BaseController. Its Cookie action
 * takes a string and, as a void action, yields an empty response.
 */
using System.Web.Mvc;
using Melreza.WebStore.Yosemite.Web.Runtime.Managers;
using Melreza.WebStore.Yosemite.Web.Runtime.Notifier;
using Melreza.WebStore.Yosemite.Web.Runtime.Web.Mvc;
using Melreza.WebStore.Yosemite.Web.Runtime.Configuration;

namespace Melreza.WebStore.Yosemite.Web.Controllers
{
    public class TestController : BaseController
    {
        public TestController(IUserContextManager userContextManager, INotifier notifier, YosemiteConfiguration yosemiteConfiguration)
            : base(userContextManager, notifier, yosemiteConfiguration)
        {
            
        }

        public void Cookie(string cookie)
        {

        }
    }
}
