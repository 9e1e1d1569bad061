using System.Web;
using Melreza.WebStore.Yosemite.Web.App_Start;
using Melreza.WebStore.Yosemite.Web.Runtime.Ninject;
using Ninject;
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
            var kernel = new StandardKernel(new YosemiteModule(), new Areas.Setup.Runtime.Ninject.SetupModule());
            kernel.Components.Add<INinjectHttpApplicationPlugin, RequestScopePlugin>();
            var resolver = new NinjectDependencyResolver(kernel);
            kernel.Bind<Client.IDependencyResolver>().ToConstant(resolver);
            resolver.LoadModules(new Client.DependencyModule());
            Client.DependencyResolver.Instance = resolver;
            System.Web.Mvc.DependencyResolver.SetResolver(t => kernel.TryGet(t), t => kernel.GetAll(t));

            Areas.Setup.Runtime.Web.SetupModule.Start();
            CacheConfig.Start();
        }
    }
}
