/*
 * Checks parent and child NinjectDependencyResolver. A factory registered on the child wins over
 * the module, the parent keeps the module's settings, and types the child does not register still
 * resolve through the parent.
 */
using Melreza.WebStore.Client;
using Melreza.WebStore.Yosemite.Web.Runtime.Ninject;
using Ninject;
using Xunit;

namespace Melreza.WebStore.Tests
{
    public class NinjectDependencyResolverTests
    {
        [Fact]
        public void AChildResolverKeepsItsOwnRegistrationsAndFallsBackToItsParent()
        {
            var kernel = new StandardKernel();
            var parent = new NinjectDependencyResolver(kernel);
            kernel.Bind<IDependencyResolver>().ToConstant(parent);
            parent.LoadModules(new WebStoreClientDependencyModule());

            var child = parent.CreateChildResolver();
            child.RegisterFactory(c => new WebStoreContextSettings { ServicesPath = "child" });
            // Already loaded by the parent: not loaded again, so the child's settings stay.
            child.LoadModules(new WebStoreClientDependencyModule());

            Assert.Equal("child", child.Resolve<WebStoreContextSettings>().ServicesPath);
            Assert.Null(parent.Resolve<WebStoreContextSettings>().ServicesPath);
            Assert.IsType<DefaultBindingFactory>(child.Resolve<IBindingFactory>());
            // The child answers with itself, not with the parent that is bound to the kernel as
            // IDependencyResolver.
            Assert.Same(child, child.Resolve<IDependencyResolver>());
        }
    }
}
