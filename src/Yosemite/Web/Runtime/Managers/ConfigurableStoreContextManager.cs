/*
 * Wraps the base store context manager so pages can render before setup is finished. Each override
 * checks IsConfigured and, when it is false, returns locally built placeholder data instead of
 * calling the base class. The placeholders are built lazily and once per instance: one store
 * context whose only data store configuration combines a placeholder country, culture and
 * currency. Because the helper caches IsConfigured on first read, the chosen branch stays fixed
 * until the helper resets.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Melreza.WebStore.Client;
using Melreza.WebStore.Services.Contract.Data.Store;
using Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime.Helpers;
using Melreza.WebStore.Yosemite.Web.Runtime.Cache;
using Country = Melreza.WebStore.Services.Contract.Data.Store.Country;
using Region = Melreza.WebStore.Services.Contract.Data.Store.Region;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers
{
    public class ConfigurableStoreContextManager : StoreContextManager
    {
        /// <summary>
        /// Each of these builds its value on first use, and every later unconfigured call returns
        /// that same shared instance.
        /// </summary>
        private Lazy<StoreContext> _fakeStoreContext;
        private Lazy<Culture> _fakeCulture;
        private Lazy<DataStoreConfiguration> _fakeDataStoreConfiguration;
        private Lazy<Currency> _fakeCurrency;
        private readonly SetupConfigurationHelper _setupConfigurationHelper;
        private Lazy<Country> _fakeCountry;

        public override IEnumerable<DataStoreConfiguration> DataStoreConfigurations
        {
            get
            {
                if (!_setupConfigurationHelper.IsConfigured)
                {
                    // The list is empty rather than null, so callers can enumerate it without
                    // contacting the store service.
                    return Enumerable.Empty<DataStoreConfiguration>();
                }

                return base.DataStoreConfigurations;
            }
        }

        public override StoreContext DefaultStoreContext
        {
            get
            {
                if (!_setupConfigurationHelper.IsConfigured)
                {
                    return _fakeStoreContext.Value;
                }

                return base.DefaultStoreContext;
            }
        }

        private StoreContext GetFakeStoreContext()
        {
            var result = new StoreContext();
            // This sets Configurations through reflection, picking the property from a lambda, to
            // a one-element array with the shared placeholder configuration.
            result.GetType().GetProperty<StoreContext, IEnumerable<DataStoreConfiguration>>(sc => sc.Configurations).SetValue(result, new[] { _fakeDataStoreConfiguration.Value });

            return result;
        }

        private Culture GetFakeCulture()
        {
            var result = new Culture();
            var cultureType = result.GetType();
            // Name and NetName become empty strings, and LCID takes the invariant culture's
            // identifier (127).
            cultureType.GetProperty<Culture, string>(c => c.Name).SetValue(result, string.Empty);
            cultureType.GetProperty<Culture, string>(c => c.NetName).SetValue(result, string.Empty);
            cultureType.GetProperty<Culture, int>(c => c.LCID).SetValue(result, CultureInfo.InvariantCulture.LCID);
            return result;
        }

        private Currency GetFakeCurrency()
        {
            var result = new Currency();
            // Only the symbol is filled in, so prices format with "$".
            result.GetType().GetProperty<Currency, string>(c => c.Symbol).SetValue(result, "$");
            return result;
        }

        private Country GetFakeCountry()
        {
            return new Country();
        }

        private DataStoreConfiguration GetFakeDataStoreConfiguration()
        {
            // These Values trigger the country, culture and currency factories if they have not
            // run yet.
            return new DataStoreConfiguration
            {
                Country = _fakeCountry.Value,
                Culture = _fakeCulture.Value,
                Currency = _fakeCurrency.Value
            };
        }

        public ConfigurableStoreContextManager(IStoreServiceClient storeServiceClient, ICacheManager cacheManager, SetupConfigurationHelper setupConfigurationHelper)
            : base(storeServiceClient, cacheManager)
        {
            // The creation order does not matter, because no factory runs until the first Value
            // read.
            _fakeStoreContext = new Lazy<StoreContext>(GetFakeStoreContext);
            _fakeCountry = new Lazy<Country>(GetFakeCountry);
            _fakeCulture = new Lazy<Culture>(GetFakeCulture);
            _fakeCurrency = new Lazy<Currency>(GetFakeCurrency);
            _fakeDataStoreConfiguration = new Lazy<DataStoreConfiguration>(GetFakeDataStoreConfiguration);
            _setupConfigurationHelper = setupConfigurationHelper;
        }

        public override StoreContext GetContext(int cultureId)
        {
            if (!_setupConfigurationHelper.IsConfigured)
            {
                return _fakeStoreContext.Value;
            }
            return base.GetContext(cultureId);
        }

        /// <summary>
        /// When unconfigured, cultureId is ignored and the shared placeholder is returned.
        /// </summary>
        public override DataStoreConfiguration GetDefaultConfiguration(int? cultureId)
        {
            DataStoreConfiguration result;
            if (_setupConfigurationHelper.IsConfigured)
            {
                result = base.GetDefaultConfiguration(cultureId);
            }
            else
            {
                result = _fakeDataStoreConfiguration.Value;
            }
            return result;
        }

        public override IEnumerable<Region> GetRegions(int countryId, int cultureId)
        {
            if (!_setupConfigurationHelper.IsConfigured)
            {
                // With no configured store, no regions are returned for any country.
                return Enumerable.Empty<Region>();
            }

            return base.GetRegions(countryId, cultureId);
        }
    }
}
