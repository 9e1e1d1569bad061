/*
 * Wraps a Ninject kernel behind IDependencyResolver and tracks which dependency modules have been
 * loaded, by Key. A child resolver gets a ChildKernel over the parent's kernel and a copy of the
 * parent's module list, so modules the parent loaded are not loaded again. RegisterFactory binds a
 * service to a delegate that receives a context holding the resolver the factory should resolve
 * further services from.
 */
namespace Melreza.WebStore.Yosemite.Web.Runtime.Ninject
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Melreza.WebStore.Client;
    using global::Ninject;
    using global::Ninject.Activation;
    using global::Ninject.Extensions.ChildKernel;
    using global::Ninject.Planning.Bindings;

    public class NinjectDependencyResolver : IDependencyResolver
    {
        private readonly NinjectDependencyResolver _parentResolver;
        private readonly IKernel _kernel;
        /// <summary>
        /// Holds modules in load order. LoadModules keeps their Keys unique, and child resolvers
        /// copy the list as it was when the child was made.
        /// </summary>
        private List<IDependencyModule> _dependencyModules;

        public IKernel Kernel
        {
            get
            {
                return _kernel;
            }
        }

        public ReadOnlyCollection<IDependencyModule> DependencyModules
        {
            get
            {
                return _dependencyModules.AsReadOnly();
            }
        }
        
        private NinjectDependencyResolver()
        {
            _dependencyModules = new List<IDependencyModule>();
        }

        public NinjectDependencyResolver(IKernel kernel)
            :this()
        {
            _kernel = kernel;
        }

        /// <summary>
        /// The ChildKernel falls back to the parent kernel for bindings it lacks. Rebinding
        /// IDependencyResolver to this child means services activated through the child kernel see
        /// the child resolver rather than the parent.
        /// </summary>
        private NinjectDependencyResolver(NinjectDependencyResolver parentResolver)
            : this()
        {
            _parentResolver = parentResolver;
            _dependencyModules.AddRange(_parentResolver.DependencyModules);
            _kernel = new ChildKernel(_parentResolver._kernel);
            _kernel.Rebind<IDependencyResolver>().ToConstant(this);
        }

        /// <summary>
        /// The module is added before Load runs. A later module in the same call with an equal Key,
        /// or one loaded again from inside Load, is therefore skipped.
        /// </summary>
        public void LoadModules(params IDependencyModule[] dependencyModules)
        {
            foreach (var dependencyModule in dependencyModules)
            {
                if (!this.DependencyModules.Any(o => o.Key == dependencyModule.Key))
                {
                    _dependencyModules.Add(dependencyModule);
                    dependencyModule.Load(this);
                }
            }
        }

        public TService Resolve<TService>() where TService : class
        {
            return _kernel.Get<TService>();
        }

        public void RegisterFactory<TService>(Func<IDependencyResolutionContext, TService> dependencyFactory) where TService : class
        {
            // Rebind replaces any earlier binding for TService in this kernel, so the last
            // registered factory wins.
            _kernel.Rebind<TService>().ToMethod(c =>
                {
                    NinjectDependencyResolutionContext context = null;
                    // When the service is itself a resolver type, the context wraps this resolver
                    // directly. Any other service gets the resolver bound in the kernel doing the
                    // activation, which for a child kernel is the child.
                    if (typeof(IDependencyResolver).IsAssignableFrom(typeof(TService)))
                    {
                        context = new NinjectDependencyResolutionContext(this);                        
                    }
                    else
                    {
                        context = new NinjectDependencyResolutionContext(c.Kernel.Get<IDependencyResolver>());
                    }
                    
                    return dependencyFactory(context);
                });
        }

        public bool CanResolve<TService>() where TService : class
        {
            // Counts bindings for the type without activating anything.
            return _kernel.GetBindings(typeof(TService)).Any();
        }

        public IDependencyResolver CreateChildResolver()
        {
            return new NinjectDependencyResolver(this);
        }

        private class NinjectDependencyResolutionContext : IDependencyResolutionContext
        {
            private readonly IDependencyResolver _dependencyResolver;

            public IDependencyResolver DependencyResolver
            {
                get
                {
                    return _dependencyResolver;
                }
            }

            public NinjectDependencyResolutionContext(IDependencyResolver dependencyResolver)
            {
                if (dependencyResolver == null)
                {
                    throw new ArgumentNullException("dependencyResolver");
                }

                _dependencyResolver = dependencyResolver;
            }
        }
    }
}
