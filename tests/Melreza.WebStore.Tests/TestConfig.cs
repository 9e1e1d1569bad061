using System;
using System.Configuration;
using System.IO;
using Melreza.WebStore.Yosemite.Web.Runtime.Configuration;

namespace Melreza.WebStore.Tests
{
    /// <summary>The site's &lt;yosemite&gt; section as the tests use it, read from Test.config.</summary>
    public static class TestConfig
    {
        public static YosemiteConfiguration Yosemite()
        {
            var map = new ExeConfigurationFileMap { ExeConfigFilename = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Test.config") };
            var configuration = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
            return (YosemiteConfiguration)configuration.GetSection("yosemite");
        }
    }
}
