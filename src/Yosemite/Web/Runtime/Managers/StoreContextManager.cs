using System;
using System.Collections.Generic;
using System.Linq;
using Melreza.WebStore.Client;
using Melreza.WebStore.Services.Contract.Data.Store;
using Melreza.WebStore.Yosemite.Web.Runtime.Cache;
using Melreza.WebStore.Yosemite.Web.Runtime.Exceptions;
using Melreza.WebStore.Yosemite.Web.Runtime.Extensions;
using Region = Melreza.WebStore.Services.Contract.Data.Store.Region;


namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers
{
    /// <summary>
    /// Represents a manager that provides information about the current store context.
    /// </summary>
    public class StoreContextManager : IStoreContextManager
    {
        /// <summary>
        /// Cache key of the StoreContext.
        /// </summary>
        private static readonly Key DefaultStoreContextCacheKey = new Key("StoreContext");

        /// <summary>
        /// Cache key of the DefaultStoreConfiguration.
        /// </summary>
        private static readonly Key DefaultStoreConfigurationCacheKey = new Key("DefaultStoreConfiguration");

        /// <summary>
        /// The cache manager.
        /// </summary>
        private readonly ICacheManager _cacheManager;

        /// <summary>
        /// The store service client.
        /// </summary>
        private readonly IStoreServiceClient _storeServiceClient;

        /// <summary>
        /// Initializes a new instance of the <see cref="StoreContextManager"/> class.
        /// </summary>
        /// <param name="storeServiceClient">The store service client.</param>
        /// <param name="cacheManager">The cache manager.</param>
        public StoreContextManager(IStoreServiceClient storeServiceClient, ICacheManager cacheManager)
        {
            _cacheManager = cacheManager;
            _storeServiceClient = storeServiceClient;
        }

        /// <summary>
        /// Gets the current store context depending of the current culture.
        /// </summary>
        public virtual StoreContext DefaultStoreContext
        {
            // Passing null caches the context under the default culture key, so every property
            // read shares one cached entry.
            get { return GetContext(null); }
        }

        /// <summary>
        /// Gets the available configurations.
        /// </summary>
        public virtual IEnumerable<DataStoreConfiguration> DataStoreConfigurations
        {
            get
            {
                // Fails with an error message when the default context has no configurations
                // rather than returning an empty list.
                if (!DefaultStoreContext.Configurations.Any())
                {
                    throw new Exception(Resources.Runtime.Managers.UserContextManager.NoConfigurationErrorMessage);
                }

                return DefaultStoreContext.Configurations;
            }
        }

        /// <summary>
        /// Gets the available regions.
        /// </summary>
        /// <param name="countryId">The country identifier.</param>
        /// <param name="cultureId">The culture id.</param>
        /// <returns>The available regions.</returns>
        public virtual IEnumerable<Region> GetRegions(int countryId, int cultureId)
        {
            // The cached regions depend on culture and are keyed by country only; the culture id
            // reaches the service call but is not part of the key.
            return _cacheManager.GetOrAdd(
                Dependency.Culture,
                () => _storeServiceClient.GetRegions(countryId, cultureId),
                new Key("AvailableRegions"),
                new ValueKey("Country", countryId));
        }

        /// <summary>
        /// Gets the default configuration.
        /// </summary>
        /// <param name="cultureId">The culture id.</param>
        /// <returns>The default configuration.</returns>
        public virtual DataStoreConfiguration GetDefaultConfiguration(int? cultureId)
        {
            // Configurations matching the requested culture come first, then default culture,
            // default country and default currency; with no culture match the defaults decide. The
            // result is cached per culture id, including null.
            return _cacheManager.GetOrAdd(() => (from c in DataStoreConfigurations
                                                 orderby c.Culture.LCID == cultureId descending,
                                                 c.Culture.IsDefault descending,
                                                 c.Country.IsDefault descending,
                                                 c.Currency.IsDefault descending
                                                 select c).FirstOrDefault(), DefaultStoreConfigurationCacheKey, new ValueKey("culture", cultureId));
        }

        /// <summary>
        /// Gets the current store context depending of the current culture.
        /// </summary>
        /// <param name="cultureId">The culture identifier.</param>
        /// <returns>The store context.</returns>
        public virtual StoreContext GetContext(int cultureId)
        {
            return this.GetContext((int?)cultureId);
        }

        /// <summary>
        /// Gets the current store context depending of the specified culture identifier.
        /// </summary>
        /// <param name="cultureId">The culture identifier. If null, the default culture is used.</param>
        /// <returns>The store context.</returns>
        private StoreContext GetContext(int? cultureId)
        {
            //-- if the culture is the default one, clear cultureId to store the default store context - no need to cache several time the same data
            if (cultureId.HasValue)
            {
                // Reading DefaultStoreContext here calls GetContext(null), which does not re-enter
                // this branch, so there is no recursion loop.
                if (cultureId == DefaultStoreContext.AvailableCultures.Where(ac => ac.IsDefault).Select(ac => ac.LCID).FirstOrDefault())
                {
                    // Mapping the default culture to null makes it share the cache entry of the
                    // default context instead of storing the same data twice.
                    cultureId = null;
                }
            }

            return _cacheManager.GetOrAdd(() => _storeServiceClient.GetContext(cultureId), DefaultStoreContextCacheKey, new ValueKey("culture", cultureId));
        }
    }
}
