/*
 * Registers the client's factories with the dependency resolver, so that resolving the store
 * context, its interface, the service client factory or the extended hub set builds each one from
 * other resolved services. Each lambda runs only when its type is resolved, so the order of these
 * registrations does not matter.
 */
namespace Melreza.WebStore.Client
{
    public class DependencyModule : IDependencyModule
    {
        #region Properties
        public string Key
        {
            get { return typeof(DependencyModule).FullName; }
        }
        #endregion Properties

        #region Methods
        public void Load(IDependencyResolver dependencyResolver)
        {
            dependencyResolver.RegisterFactory<IServiceClientFactory>(c => new ServiceClientFactory(c.DependencyResolver.Resolve<IBindingFactory>(), c.DependencyResolver.Resolve<IServiceUriResolver>()));
            // Asking for IWebStoreContext resolves the concrete WebStoreContext, so both requests
            // go through the single construction path registered on the next line.
            dependencyResolver.RegisterFactory<IWebStoreContext>(c => c.DependencyResolver.Resolve<WebStoreContext>());
            dependencyResolver.RegisterFactory<WebStoreContext>(c => new WebStoreContext(c.DependencyResolver.Resolve<WebStoreContextSettings>(), c.DependencyResolver.Resolve<IServiceClientFactory>()));
	        dependencyResolver.RegisterFactory<WebStoreContextBase.ExtendedWebStoreHubs>(c => new WebStoreContextBase.ExtendedWebStoreHubs(c.DependencyResolver.Resolve<ILogger>()));
        }
        #endregion Methods
    }
}
