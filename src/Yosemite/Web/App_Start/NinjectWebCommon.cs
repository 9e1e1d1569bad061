using System;
using System.Collections.Generic;
using System.Web;
using Melreza.WebStore.Yosemite.Web.App_Start;
using Melreza.WebStore.Yosemite.Web.Runtime.Ninject;
using Ninject;
using Ninject.Modules;
using Ninject.Web.Common;
using Ninject.Web.Mvc;

[assembly: PreApplicationStartMethod(typeof(NinjectWebCommon), "Start")]

namespace Melreza.WebStore.Yosemite.Web.App_Start
{
    /// <summary>
    /// The composition root. It runs before the application starts, so that Application_Start finds both resolvers set
    /// and the setup module can still register itself.
    /// </summary>
    public static class NinjectWebCommon
    {
        public static void Start()
        {
            var kernel = CreateKernel(new YosemiteModule(), new Areas.Setup.Runtime.Ninject.SetupModule());
            Client.DependencyResolver.Instance = kernel.Get<Client.IDependencyResolver>();
            System.Web.Mvc.DependencyResolver.SetResolver(new MvcDependencyResolver(kernel));

            Areas.Setup.Runtime.Web.SetupModule.Start();
            CacheConfig.Start();
        }

        /// <summary>
        /// The kernel with the given modules, request scope, and the store client's modules loaded through the project's
        /// resolver.
        /// </summary>
        public static IKernel CreateKernel(params INinjectModule[] modules)
        {
            var kernel = new StandardKernel(modules);
            kernel.Components.Add<INinjectHttpApplicationPlugin, RequestScopePlugin>();
            var resolver = new NinjectDependencyResolver(kernel);
            kernel.Bind<Client.IDependencyResolver>().ToConstant(resolver);
            resolver.LoadModules(new Client.WebStoreClientDependencyModule(), new Client.DependencyModule());
            return kernel;
        }

        /// <summary>
        /// Gives MVC what the kernel resolves, and null for the interfaces and abstract classes it does not bind. A class
        /// (a controller, a view) that cannot be built fails with its cause, where the kernel's TryGet and the resolver
        /// MVC builds from two delegates would both hide it behind a null.
        /// </summary>
        private class MvcDependencyResolver : System.Web.Mvc.IDependencyResolver
        {
            private readonly IKernel _kernel;

            public MvcDependencyResolver(IKernel kernel)
            {
                _kernel = kernel;
            }

            public object GetService(Type serviceType)
            {
                return serviceType.IsInterface || serviceType.IsAbstract ? _kernel.TryGet(serviceType) : _kernel.Get(serviceType);
            }

            public IEnumerable<object> GetServices(Type serviceType)
            {
                return _kernel.GetAll(serviceType);
            }
        }
    }
}
