/*
 * Checks the store context managers. StoreContextManager answers the store's cultures, countries
 * and currencies, one configuration per combination of them, a default configuration for each
 * culture, and each country's regions. ConfigurableStoreContextManager, before setup, answers one
 * placeholder configuration and context for any culture, with no configurations or regions from
 * the store.
 */
using System.Globalization;
using System.Linq;
using Melreza.WebStore.Client.Server;
using Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime.Helpers;
using Melreza.WebStore.Yosemite.Web.Runtime.Managers;
using Xunit;

namespace Melreza.WebStore.Tests
{
    public class StoreContextManagerTests
    {
        [Fact]
        public void TheDefaultContextIsTheStoreInItsDefaultCultureCountryAndCurrency()
        {
            var manager = TestStore.New().StoreContextManager;

            var context = manager.DefaultStoreContext;
            Assert.Equal(new[] { "en-US", "fr-FR" }, context.AvailableCultures.Select(c => c.NetName));
            Assert.Equal(new[] { "United States", "France", "United Kingdom" }, context.AvailableCountries.Select(c => c.Name));
            Assert.Equal(new[] { "$", "€" }, context.AvailableCurrencies.Select(c => c.Symbol));
            // There is one configuration for each combination: 3 countries × 2 cultures × 2
            // currencies = 12.
            Assert.Equal(3 * 2 * 2, manager.DataStoreConfigurations.Count());
            // A null culture yields the default configuration: 1033, US and USD.
            var configuration = manager.GetDefaultConfiguration(null);
            Assert.Equal(new object[] { 1033, "US", "USD" }, new object[] { configuration.Culture.LCID, configuration.Country.ISO2Code, configuration.Currency.Code });
        }

        [Fact]
        public void AnotherCultureGetsItsOwnContextAndDefaultConfiguration()
        {
            var manager = TestStore.New().StoreContextManager;

            var french = manager.GetContext(1036);
            // Country names are localized in the context of each culture.
            Assert.Equal(new[] { "États-Unis", "France", "Royaume-Uni" }, french.AvailableCountries.Select(c => c.Name));
            Assert.Equal("français (France)", french.AvailableCultures.Single(c => c.LCID == 1036).Name);
            // The default culture shares the default context's cache entry.
            Assert.Same(manager.DefaultStoreContext, manager.GetContext(1033));
            var configuration = manager.GetDefaultConfiguration(1036);
            // Only the culture changes, and the country and currency stay US and USD.
            Assert.Equal(new object[] { 1036, "US", "USD" }, new object[] { configuration.Culture.LCID, configuration.Country.ISO2Code, configuration.Currency.Code });
        }

        [Fact]
        public void RegionsOfACountryAreNamedInTheCultureOrElseInTheDefaultOne()
        {
            var manager = TestStore.New().StoreContextManager;

            var regions = manager.GetRegions(1, 1036).ToList();
            Assert.Equal(new[] { "CA", "NY", "WA" }, regions.Select(r => r.Code));
            // Names without a 1036 translation fall back to the default culture's names.
            Assert.Equal(new[] { "Californie", "New York", "Washington" }, regions.Select(r => r.Name));
            Assert.Equal(SampleData.Id("region", "CA"), regions[0].RegionId);
            // A country with no regions answers an empty sequence.
            Assert.Empty(manager.GetRegions(3, 1033));
        }

        [Fact]
        public void BeforeSetupTheConfigurableManagerAnswersItsPlaceholderWithoutTheStore()
        {
            var store = TestStore.New();
            // It is built on the same store client and cache as a configured store but still
            // answers placeholders, because setup has not run.
            var manager = new ConfigurableStoreContextManager(store.StoreClient, store.Cache, new SetupConfigurationHelper());

            Assert.Empty(manager.DataStoreConfigurations);
            Assert.Empty(manager.GetRegions(1, 1033));
            var configuration = manager.DefaultStoreContext.Configurations.Single();
            // Every culture gets the same single configuration and the same context.
            Assert.Same(configuration, manager.GetDefaultConfiguration(1036));
            Assert.Same(manager.DefaultStoreContext, manager.GetContext(1036));
            // The placeholder uses the invariant culture and a "$" currency symbol.
            Assert.Equal(CultureInfo.InvariantCulture.LCID, configuration.Culture.LCID);
            Assert.Equal("$", configuration.Currency.Symbol);
        }
    }
}
