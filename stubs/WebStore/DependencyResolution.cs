/* Stand-in for the store server's client library: its dependency resolution abstraction (DependencyResolver,
   IDependencyResolver, IDependencyModule, IDependencyResolutionContext). The web project's NinjectDependencyResolver
   implements the resolver; src/Client's DependencyModule registers through it. */
using System;

namespace Melreza.WebStore.Client
{
    /// <summary>
    /// Holds the resolver the client library resolves its services from; the site sets it at start-up.
    /// </summary>
    public static class DependencyResolver
    {
        public static IDependencyResolver Instance { get; set; }
    }

    public interface IDependencyResolver
    {
        void LoadModules(params IDependencyModule[] dependencyModules);
        TService Resolve<TService>() where TService : class;
        void RegisterFactory<TService>(Func<IDependencyResolutionContext, TService> dependencyFactory) where TService : class;
        bool CanResolve<TService>() where TService : class;
        IDependencyResolver CreateChildResolver();
    }

    public interface IDependencyModule
    {
        string Key { get; }
        void Load(IDependencyResolver dependencyResolver);
    }

    public interface IDependencyResolutionContext
    {
        IDependencyResolver DependencyResolver { get; }
    }

    /// <summary>
    /// Registers what the client library itself provides: the settings read from the site's
    /// melreza/webStoreClient section, and the binding factory and service address resolver that
    /// src/Client's DependencyModule hands to its service client factory.
    /// </summary>
    public class WebStoreClientDependencyModule : IDependencyModule
    {
        public string Key
        {
            get { return typeof(WebStoreClientDependencyModule).FullName; }
        }

        public void Load(IDependencyResolver dependencyResolver)
        {
            dependencyResolver.RegisterFactory<WebStoreContextSettings>(c => WebStoreContextSettings.FromConfiguration());
            dependencyResolver.RegisterFactory<IBindingFactory>(c => new DefaultBindingFactory());
            dependencyResolver.RegisterFactory<IServiceUriResolver>(c => new DefaultServiceUriResolver());
        }
    }
}
