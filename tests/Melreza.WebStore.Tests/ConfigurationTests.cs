/*
 * Checks that the Yosemite configuration section from TestConfig.Yosemite carries the test
 * settings: the theme, the default cache profile, the single payment mode, the first analytics
 * virtual page and the basket count mode.
 */
using System.Linq;
using Melreza.WebStore.Yosemite.Web.Runtime.Configuration;
using Xunit;

namespace Melreza.WebStore.Tests
{
    public class ConfigurationTests
    {
        [Fact]
        public void TheYosemiteSectionIsReadFromTheConfigFile()
        {
            var configuration = TestConfig.Yosemite();

            Assert.Equal("Default", configuration.Theme);
            Assert.Equal("medium", configuration.Caches.DefaultCacheProfile.Name);
            // Single() also fails the test if more than one payment mode is configured.
            Assert.Equal("Cheque", configuration.Payments.Cast<PaymentModeElement>().Single().Controller);
            Assert.Equal("/virtual/login", configuration.Analytics.VirtualPages.Cast<PageElement>().First().Url);
            Assert.Equal(YosemiteConfiguration.BasketCountValue.DistinctProductsCount, configuration.BasketCount);
        }
    }
}
