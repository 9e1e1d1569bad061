/*
 * Checks the site's Ninject kernel. Every storefront controller must be buildable for a request,
 * and the user context manager must be one object per HTTP request. NewKernel swaps in the test
 * configuration, a trace logger and a throwaway newsletter file. Each TestHttp.NewContext call
 * stands for a new request, and the second test expects a different manager after one.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Threading.Tasks;
using System.Web.Mvc;
using Melreza.WebStore.Client;
using Melreza.WebStore.Yosemite.Web.App_Start;
using Melreza.WebStore.Yosemite.Web.Runtime.Configuration;
using Melreza.WebStore.Yosemite.Web.Runtime.Logger;
using Melreza.WebStore.Yosemite.Web.Runtime.Managers;
using Melreza.WebStore.Yosemite.Web.Runtime.Ninject;
using Ninject;
using Xunit;

namespace Melreza.WebStore.Tests
{
    public class NinjectWebCommonTests
    {
        /// <summary>The site's kernel, with the test configuration and, outside the site's root, another log and newsletter file.</summary>
        private static IKernel NewKernel()
        {
            var kernel = NinjectWebCommon.CreateKernel(new YosemiteModule());
            kernel.Rebind<YosemiteConfiguration>().ToConstant(TestConfig.Yosemite());
            kernel.Rebind<ILogger>().To<TraceLogger>();
            kernel.Rebind<INewsletterManager>().ToConstant(new LocalFileNewsletterManager(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml")));
            return kernel;
        }

        [Fact]
        public void EveryControllerOfTheStorefrontIsBuiltForARequest()
        {
            var kernel = NewKernel();
            // An anonymous visitor, as forms authentication leaves the request's user.
            TestHttp.NewContext().User = new GenericPrincipal(new GenericIdentity(string.Empty), new string[0]);
            var controllers = typeof(NinjectWebCommon).Assembly.GetTypes()
                .Where(t => typeof(IController).IsAssignableFrom(t) && !t.IsAbstract && !t.Namespace.Contains(".Areas.Setup"));

            // kernel.Get must return an instance of exactly the requested type for every
            // controller.
            Assert.All(controllers, t => Assert.IsType(t, kernel.Get(t)));
        }

        [Fact]
        public async Task ARequestHasOneUserContextManagerAlsoThroughALazyFirstReadOnAnotherThread()
        {
            var kernel = NewKernel();
            TestHttp.NewContext();
            var userContextManager = kernel.Get<IUserContextManager>();
            var lazy = kernel.Get<Lazy<IUserContextManager>>();

            // The Lazy is first read on a thread-pool thread, yet it must yield the same manager
            // as the direct request.
            Assert.Same(userContextManager, await Task.Run(() => lazy.Value));
            TestHttp.NewContext();
            Assert.NotSame(userContextManager, kernel.Get<IUserContextManager>());
        }
    }
}
