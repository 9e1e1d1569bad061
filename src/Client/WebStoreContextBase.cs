/*
 * Abstract store context that adds one process-wide ExtendedWebStoreHubs instance, created on
 * first use from the global dependency resolver and reset with the resolved settings.
 */
using System;

namespace Melreza.WebStore.Client
{
    public abstract class WebStoreContextBase : WebStoreContext<ICatalogServiceClient>
    {
        #region Fields
        /// <summary>
        /// Lazy in its default thread-safe mode, so the factory runs once even under concurrent
        /// first access; if it throws, that exception is cached and rethrown on every later read of
        /// Hubs.
        /// </summary>
        private static Lazy<ExtendedWebStoreHubs> _hubs = new Lazy<ExtendedWebStoreHubs>(() =>
        {
            var h = DependencyResolver.Instance.Resolve<ExtendedWebStoreHubs>();
            h.Reset(DependencyResolver.Instance.Resolve<WebStoreContextSettings>());

            return h;
        });
        #endregion Fields

        #region Constructors
        public WebStoreContextBase() : base() { }
        public WebStoreContextBase(WebStoreContextSettings settings) : base(settings) { }
        public WebStoreContextBase(WebStoreContextSettings settings, IServiceClientFactory serviceClientFactory) : base(settings, serviceClientFactory) { }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// The new modifier hides the inherited Hubs member, so code that reaches Hubs through the
        /// base type gets that member, not this instance.
        /// </summary>
        public new static ExtendedWebStoreHubs Hubs { get { return _hubs.Value; } }
        #endregion Properties

        public class ExtendedWebStoreHubs : WebStoreHubs
        {
            public ExtendedWebStoreHubs(ILogger logger) : base(logger) { }
        }
    }
}
