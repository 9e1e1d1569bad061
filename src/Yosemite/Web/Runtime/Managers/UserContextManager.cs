namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers
{
    using System;
    using System.Linq;
    using System.Web;
    using System.Web.Security;

    using Melreza.WebStore.Client;
    using Melreza.WebStore.Client.Web.Security;
    using Melreza.WebStore.Yosemite.Web.Runtime.Cache;
    using Melreza.WebStore.Yosemite.Web.Runtime.Configuration;
    using Melreza.WebStore.Yosemite.Web.Runtime.Notifier;
    using Melreza.WebStore.Yosemite.Web.Runtime.UserContext;

    using Melreza.WebStore.Services.Contract.Data.Store;
    using Melreza.WebStore.Services.Contract.Parameters.Store;

    using StoreContext = Melreza.WebStore.Services.Contract.Data.Store.StoreContext;
    using UserContextManagerStrings = Melreza.WebStore.Yosemite.Web.Resources.Runtime.Managers.UserContextManager;

    /// <summary>
    /// User context manager implementation.
    /// </summary>
    public class UserContextManager : IUserContextManager, ICatalogContext
    {
        #region Constants

        private const string ZipCodeUserContextKey = "ZipCode";
        private const string RegionIdUserContextKey = "RegiongId";
        private const string CatalogUserContextKey = "CatalogId";
        private const string ContextualDataStoreConfigurationUserContextKey = "ContextualDataStoreConfiguration";

        // as the Web assembly has no notion of culture per se (Services do) we need to get
        // the list of admitted cultures (from the stores only), and verify that the requested
        // culture is indeed an available one, before attempting any culture change.
        private const string RequestCultureCacheKey = "UserContextManager~RequestCulture";
        private const string DisplayTaxCacheKey = "UserContextManager~DisplayTaxCacheKey";

        #endregion

        #region Private fields
        private readonly INotifier _notifier;
        private readonly HttpContext _httpContext;
        private readonly ICacheManager _cacheManager;
        private readonly IUserContext _userContext;
        private readonly IStoreContextManager _storeContextManager;
        private readonly YosemiteConfiguration _yosemiteConfiguration;
        private WebStoreMembershipUser _user;

        /// <summary>
        /// Lazy defers creating these managers until a method first needs them.
        /// </summary>
        private readonly Lazy<IBasketManager> _basketManager;
        private readonly Lazy<ICatalogManager> _catalogManager;
        private ContextualLocation _location = null;

        #endregion

        #region Properties

        /// <summary>
        /// A null stored value means "use the defaults for the request culture", so the defaults
        /// never need to be saved. A stored value whose culture, country and currency combination
        /// no longer exists is cleared and replaced by those defaults.
        /// </summary>
        private ContextualDataStoreConfiguration _contextualDataStoreConfiguration
        {
            get
            {
                var contextDataStoreConfiguration = _userContext.Get<ContextualDataStoreConfiguration>(ContextualDataStoreConfigurationUserContextKey);

                // We don't want to take in account ContextualDataStoreConfiguration from a lang we don't have anymore.
                if (contextDataStoreConfiguration == null || !CheckContextualDataStoreConfiguration(contextDataStoreConfiguration))
                {
                    var requestCultureId = GetRequestCultureId();

                    // If we had to reset the context user, do it now.
                    if (contextDataStoreConfiguration != null)
                    {
                        // This goes through the setter, so it also drops the cached location
                        // before the defaults are computed.
                        _contextualDataStoreConfiguration = null;
                    }

                    contextDataStoreConfiguration = GetDefaultContextualDataStoreConfiguration(requestCultureId);
                }

                return contextDataStoreConfiguration;
            }

            set
            {
                // The cached location copies the country from this configuration. It must be
                // rebuilt on the next read, or it would keep the old country.
                _location = null; // Location depends on contextDataStoreConfiguration

                _userContext.Set<ContextualDataStoreConfiguration>(ContextualDataStoreConfigurationUserContextKey, value);
            }
        }

        private Guid? _regionId
        {
            get
            {
                return _userContext.Get<Guid?>(RegionIdUserContextKey);

            }

            set
            {
                _userContext.Set<Guid?>(RegionIdUserContextKey, value);
            }
        }

        private string _zipCode
        {
            get
            {
                return _userContext.Get<string>(ZipCodeUserContextKey);
            }

            set
            {
                _userContext.Set<string>(ZipCodeUserContextKey, value);
            }
        }

        private Guid? _catalogId
        {
            get
            {
                return _userContext.Get<Guid?>(CatalogUserContextKey);

            }

            set
            {
                _userContext.Set<Guid?>(CatalogUserContextKey, value);
            }
        }

        public string AnonymousUsername
        {
            get { return _httpContext.Request.AnonymousID; }
        }

        public bool IsAuthenticated
        {
            get { return _httpContext.User.Identity.IsAuthenticated; }
        }

        public string Username
        {
            get
            {
                // Anonymous shoppers are identified by the request's anonymous id, which can be
                // null if anonymous identification is not enabled.
                return IsAuthenticated ? _httpContext.User.Identity.Name : AnonymousUsername;
            }
        }

        public int CultureId
        {
            get
            {
                return _contextualDataStoreConfiguration.CultureId;
            }
        }

        public int CurrencyId
        {
            get
            {
                return _contextualDataStoreConfiguration.CurrencyId;
            }
        }

        public ContextualLocation Location
        {
            get
            {
                // This is built once per instance from the user context values. Every setter that
                // affects it must reset _location.
                if (_location == null)
                {
                    _location = new ContextualLocation()
                        {
                            ZipCode = _zipCode,
                            RegionId = _regionId,
                            CountryId = _contextualDataStoreConfiguration.CountryId
                        };
                }

                return _location;
            }
        }

        /// <summary>
        /// These explicit members expose the same location, currency and culture to catalog queries
        /// as nullable values.
        /// </summary>
        int? ICatalogContext.CountryId
        {
            get
            {
                return Location.CountryId;
            }
        }

        Guid? ICatalogContext.RegionId
        {
            get
            {
                return Location.RegionId;
            }
        }

        string ICatalogContext.ZipCode
        {
            get
            {
                return Location.ZipCode;
            }
        }

        int? ICatalogContext.CurrencyId
        {
            get
            {
                return CurrencyId;
            }
        }

        int? ICatalogContext.CultureId
        {
            get
            {
                return CultureId;
            }
        }

        public Guid? CatalogId
        {
            get
            {
                // We want to check every time if it's up to date, since culture change
                // will impact user CatalogId (because of default catalog) but this manager is statefull,
                // in the sense that it will keep the instanciated values stored
                // in the user context for him to reuse.
                var defaultCatalogId = GetDefaultCatalog();
                // Storing the default catalog id is treated like storing nothing. The default can
                // change with culture, so it is resolved again on every read. An id that is no
                // longer among the available catalogs is dropped in the same way.
                if (_catalogId == null ||
                    _catalogId.Value == defaultCatalogId ||
                    !CheckCatalog(_catalogId.Value))
                {
                    // This clears the stale or default id in the user context, so later reads skip
                    // the comparison against it.
                    _catalogId = null;

                    return defaultCatalogId;
                }

                return _catalogId.Value;
            }

            private set
            {
                _catalogId = value;
            }
        }

        public bool DisplayTax
        {
            get
            {
                // The result is cached per country id, for example under DisplayTaxCacheKey with
                // "33". If the country id is missing from the default store's available countries,
                // no code is matched and the lookup relies on the configured entries alone.
                return _cacheManager.GetOrAdd(
                        () =>
                            {
                                var countryCode = _storeContextManager.DefaultStoreContext.AvailableCountries.Where(ac => ac.CountryId == Location.CountryId).Select(ac => ac.ISO2Code).FirstOrDefault();

                                return
                                    _yosemiteConfiguration.TaxDisplaying.Cast<CountryDisplayTaxElement>().Any(
                                        cdte => String.Equals(cdte.Code, countryCode, StringComparison.OrdinalIgnoreCase) && cdte.Display);
                            }, DisplayTaxCacheKey, Location.CountryId.ToString());
            }
        }

        public StoreContext StoreContext
        {
            get
            {
                return _storeContextManager.GetContext(CultureId);
            }
        }

        public WebStoreMembershipUser User
        {
            get
            {
                if (!IsAuthenticated)
                {
                    return null;
                }

                // The membership lookup runs at most once per manager instance. Anonymous requests
                // never reach it and always get null.
                return _user ?? (_user = (WebStoreMembershipUser)Membership.GetUser());
            }
        }

        #endregion

        public UserContextManager(YosemiteConfiguration yosemiteConfiguration,
                                    IUserContext userContext,
                                    ICacheManager cacheManager,
                                    IStoreContextManager storeContextManager,
                                    Lazy<ICatalogManager> catalogManager,
                                    Lazy<IBasketManager> basketManager,
                                    HttpContext httpContext,
                                    INotifier notifier)
        {
            _notifier = notifier;

            _httpContext = httpContext;
            _cacheManager = cacheManager;
            _userContext = userContext;

            _basketManager = basketManager;
            _catalogManager = catalogManager;
            _storeContextManager = storeContextManager;
            _yosemiteConfiguration = yosemiteConfiguration;
        }

        public void SetCatalogId(Guid catalogId)
        {
            CatalogId = catalogId;
        }

        public void SetCurrency(int currencyId)
        {
            // If currency is not available, notify an error.
            if (_storeContextManager.DefaultStoreContext.AvailableCurrencies.Any(ac => ac.CurrencyId == currencyId))
            {
                // Take the configurations in which we can sell in the currency we choose and chose the best matching country.
                var dataStoreConfiguration =
                    _storeContextManager.DataStoreConfigurations.Where(c => c.Currency.CurrencyId == currencyId)
                        .OrderByDescending(c => c.Country.CountryId == Location.CountryId)
                        .ThenByDescending(c => c.Country.CurrencyId == currencyId)
                        .ThenByDescending(c => c.Country.IsDefault)
                        .ThenByDescending(c => c.Culture.LCID == CultureId)
                        .ThenByDescending(c => c.Culture.IsDefault)
                        .First();

                SetContextualDataStoreConfiguration(dataStoreConfiguration);

                // Update the current basket with the currency.
                _basketManager.Value.UpdateBasket();
            }
            else
            {
                // Notify the error
                _notifier.Notify(NotificationType.Error, UserContextManagerStrings.CurrencyUnavailableErrorMessage);
            }
        }

        public void SetCulture(int cultureId)
        {
            // Do not fire request to Services if we change to the same
            // culture as we are in.
            if (cultureId == CultureId)
                return;

            // If culture is not available, notify an error.
            // Take the data in which we can sell in the culture we choose and chose the best matching country.
            if (_storeContextManager.DefaultStoreContext.AvailableCultures.Any(ac => ac.LCID == cultureId))
            {
                // Same ranking idea as SetCurrency, but keyed on culture. The current country is
                // kept when possible, then the country's own culture, then the current or default
                // currency. First throws if no configuration exists for the culture.
                var dataStoreConfiguration =
                        _storeContextManager.DataStoreConfigurations.Where(c => c.Culture.LCID == cultureId)
                        .OrderByDescending(c => c.Country.CountryId == Location.CountryId)
                        .ThenByDescending(c => c.Country.CultureId == cultureId)
                        .ThenByDescending(c => c.Country.IsDefault)
                        .ThenByDescending(c => c.Currency.CurrencyId == CurrencyId)
                        .ThenByDescending(c => c.Currency.IsDefault)
                        .First();
                SetContextualDataStoreConfiguration(dataStoreConfiguration);

                // Update the current basket for this culture.
                _basketManager.Value.UpdateBasket();
            }
            else
            {
                // Notify the error
                _notifier.Notify(NotificationType.Error, UserContextManagerStrings.CultureUnavailableErrorMessage);
            }
        }

        public void SetLocation(int countryId, Guid? regionId = null, string zipCode = null)
        {
            // If country is not available, notify an error.
            // Take the data in which we can sell in the country we choose and chose the best matching currency.
            if (_storeContextManager.DefaultStoreContext.AvailableCountries.Any(ac => ac.CountryId == countryId))
            {
                // The country's own currency and culture outrank the shopper's current ones, so
                // moving to a country normally switches to its local currency.
                var dataStoreConfiguration =
                    _storeContextManager.DataStoreConfigurations.Where(c => c.Country.CountryId == countryId)
                        .OrderByDescending(c => c.Currency.CurrencyId == c.Country.CurrencyId)
                        .ThenByDescending(c => c.Currency.CurrencyId == CurrencyId)
                        .ThenByDescending(c => c.Currency.IsDefault)
                        .ThenByDescending(c => c.Culture.LCID == c.Country.CultureId)
                        .ThenByDescending(c => c.Culture.LCID == CultureId)
                        .ThenByDescending(c => c.Culture.IsDefault)
                    .First();

                // The configuration is set before the zip code and region. The setter clears the
                // cached location, and the next read of Location then picks up all three new
                // values together.
                SetContextualDataStoreConfiguration(dataStoreConfiguration);

                _zipCode = zipCode;
                _regionId = regionId;

                // Update the current basket for this country.
                _basketManager.Value.UpdateBasket();
            }
            else
            {
                // Notify the error
                _notifier.Notify(NotificationType.Error, UserContextManagerStrings.CountryUnavailableErrorMessage);
            }
        }
        #region Private

        private int GetDefaultCulture()
        {
            return _storeContextManager.DefaultStoreContext.AvailableCultures.Where(ac => ac.IsDefault).Select(ac => ac.LCID).FirstOrDefault();
        }

        private int GetRequestCultureId()
        {
            // culture is always set by the router, since it is a required URL segment. Unless
            // the URL has been tweaked, or the route has not been applied. Anyway, fall back on
            // the StoreContext's default culture
            var cultureName = _httpContext.Request.RequestContext.RouteData.Values["culture"] as string;
            // The result is cached per route culture name. An unknown or missing name falls back
            // to the store's default culture. If no culture is marked default, FirstOrDefault
            // yields 0.
            return _cacheManager.GetOrAdd(
                () =>
                    {
                        var culture =
                            _storeContextManager.DefaultStoreContext.AvailableCultures.FirstOrDefault(
                                c => c.NetName.Equals(cultureName, StringComparison.OrdinalIgnoreCase));

                        // We provide a default one to not block localization.
                        return culture == null ? GetDefaultCulture() : culture.LCID;
                    },
                RequestCultureCacheKey,
                cultureName);
        }

        private void SetContextualDataStoreConfiguration(DataStoreConfiguration dataStoreConfiguration)
        {
            var defaultContextualDataStoreConfiguration = GetDefaultContextualDataStoreConfiguration();

            // If the chosen combination equals the defaults, null is stored instead. The getter
            // then rebuilds the defaults from the request culture, so a later culture change is
            // not pinned to an old default.
            var contextualDataStoreConfiguration = new ContextualDataStoreConfiguration(
            dataStoreConfiguration.Country.CountryId,
            dataStoreConfiguration.Currency.CurrencyId,
            dataStoreConfiguration.Culture.LCID);

            // If were set to the defaults values we don't need more than a null value. That's perfect for the caching.
            _contextualDataStoreConfiguration = defaultContextualDataStoreConfiguration == contextualDataStoreConfiguration ? null : contextualDataStoreConfiguration;
        }

        /// <summary>
        /// With a null culture id, the store context manager chooses the default configuration on
        /// its own. This is the value SetContextualDataStoreConfiguration compares against.
        /// </summary>
        private ContextualDataStoreConfiguration GetDefaultContextualDataStoreConfiguration(int? cultureId = null)
        {
            var defaultStoreConfiguration = _storeContextManager.GetDefaultConfiguration(cultureId);

            return new ContextualDataStoreConfiguration(
                defaultStoreConfiguration.Country.CountryId,
                defaultStoreConfiguration.Currency.CurrencyId,
                defaultStoreConfiguration.Culture.LCID);
        }

        /// <summary>
        /// The stored configuration stays valid only while some data store configuration still has
        /// exactly this culture, country and currency.
        /// </summary>
        private bool CheckContextualDataStoreConfiguration(ContextualDataStoreConfiguration contextualDataStoreConfiguration)
        {
            return _storeContextManager.DataStoreConfigurations.Any(c => c.Culture.LCID == contextualDataStoreConfiguration.CultureId
                && c.Country.CountryId == contextualDataStoreConfiguration.CountryId
                && c.Currency.CurrencyId == contextualDataStoreConfiguration.CurrencyId);
        }

        private Guid? GetDefaultCatalog()
        {
            // A null result means there is no default catalog, and CatalogId then returns null
            // unless a valid non-default id is stored.
            var catalog = _catalogManager.Value.GetDefaultCatalog();
            if (catalog != null)
                return catalog.CatalogId;

            return null;
        }

        /// <summary>
        /// Check that the catalog is available in the context of the user.
        /// </summary>
        /// <param name="catalogId">The catalog id to check.</param>
        /// <returns>True if catalog is available.</returns>
        private bool CheckCatalog(Guid catalogId)
        {
            return _catalogManager.Value.GetCatalogs().Any(c => c.CatalogId == catalogId);
        }

        #endregion

        private class ContextualDataStoreConfiguration
        {
            public int CountryId { get; private set; }
            public int CultureId { get; private set; }
            public int CurrencyId { get; private set; }

            /// <summary>
            /// The casts to object avoid calling this operator again, which would recurse. Two
            /// nulls are equal, and one null is not.
            /// </summary>
            public static bool operator ==(ContextualDataStoreConfiguration a, ContextualDataStoreConfiguration b)
            {
                return ((object)a == null && (object)b == null) ||
                    ((object)a != null && (object)b != null && a.CultureId == b.CultureId && a.CountryId == b.CountryId && a.CurrencyId == b.CurrencyId);
            }

            public static bool operator !=(ContextualDataStoreConfiguration a, ContextualDataStoreConfiguration b)
            {
                return !(a == b);
            }

            public ContextualDataStoreConfiguration(int countryId, int currencyId, int cultureId)
            {
                CountryId = countryId;
                CultureId = cultureId;
                CurrencyId = currencyId;
            }

            public override bool Equals(object obj)
            {
                return obj is ContextualDataStoreConfiguration && this == (ContextualDataStoreConfiguration)obj;
            }

            public override int GetHashCode()
            {
                // Joining a single anonymous object just hashes its ToString, for example "{
                // CountryId = 1, CurrencyId = 2, CultureId = 3 }". Equal values therefore give
                // equal hashes, which matches ==.
                return string.Join("-", new { CountryId, CurrencyId, CultureId }).GetHashCode();
            }
        }

        public class ContextualLocation
        {
            /// <summary>
            /// The location's zip code.
            /// </summary>
            public string ZipCode { get; internal set; }

            /// <summary>
            /// The location's country.
            /// </summary>
            public int CountryId { get; internal set; }

            /// <summary>
            /// The location's region.
            /// </summary>
            public Guid? RegionId { get; internal set; }

            /// <summary>
            /// Converts the location to its service parameter.
            /// </summary>
            /// <returns>The location to be passed to a service query.</returns>
            public Location ToServiceParameter()
            {
                return new Location()
                {
                    ZipCode = ZipCode,
                    RegionId = RegionId,
                    CountryId = CountryId
                };
            }
        }
    }
}
