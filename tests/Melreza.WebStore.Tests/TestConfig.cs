/*
 * Reads Test.config from the test output folder and hands out its sections. Yosemite returns the
 * site's section, and Accounts installs the file's membership and profile settings into
 * System.Web's static state by reflection. Accounts does this once per process, guarded by a lock
 * and a flag. Each call to Open reads the file afresh, so every caller gets its own Configuration
 * object.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web.Configuration;
using System.Web.Profile;
using System.Web.Security;
using Melreza.WebStore.Yosemite.Web.Runtime.Configuration;

namespace Melreza.WebStore.Tests
{
    /// <summary>The site's &lt;yosemite&gt; section as the tests use it, read from Test.config.</summary>
    public static class TestConfig
    {
        /// <summary>
        /// The lock and flag let tests that run in parallel call Accounts while the static fields
        /// are written only once.
        /// </summary>
        private static readonly object AccountsLock = new object();
        private static bool _accounts;

        public static YosemiteConfiguration Yosemite()
        {
            // Each call opens the file anew, so the section comes from a fresh Configuration
            // object.
            return (YosemiteConfiguration)Open().GetSection("yosemite");
        }

        /// <summary>
        /// Puts the membership and profile of Test.config's system.web in place of the machine's, which are all that
        /// Mono's WebConfigurationManager reads outside a site, and gives the profile the properties the site's build
        /// would find on the inherited profile type (see ProfileCommon).
        /// </summary>
        public static void Accounts()
        {
            lock (AccountsLock)
            {
                // The settings are already installed, so later calls return without doing
                // anything.
                if (_accounts)
                    return;
                var configuration = Open();
                var membership = (MembershipSection)configuration.GetSection("system.web/membership");
                var providers = new MembershipProviderCollection();
                // Creates a provider object for each provider entry in the membership section and
                // adds it to the collection.
                ProvidersHelper.InstantiateProviders(membership.Providers, providers, typeof(MembershipProvider));
                SetStatic(typeof(Membership), "providers", providers);
                // The provider is looked up by the section's default provider name, so that name
                // must match one of the listed providers.
                SetStatic(typeof(Membership), "provider", providers[membership.DefaultProvider]);
                SetStatic(typeof(ProfileManager), "config", configuration.GetSection("system.web/profile"));
                SetStatic(typeof(ProfileManager), "providersCollection", null);
                // Sets the app-code assembly name to the name of the assembly that holds
                // ProfileCommon.
                SetStatic(typeof(ProfileBase).Assembly.GetType("System.Web.Compilation.AppCodeCompiler"), "DefaultAppCodeAssemblyName", typeof(ProfileCommon).Assembly.GetName().Name);

                var properties = new SettingsPropertyCollection();
                var createProperty = typeof(ProfileBase).GetMethod("CreateSettingsProperty", BindingFlags.NonPublic | BindingFlags.Static, null, new[] { typeof(PropertyInfo) }, null);
                // Walks up from ProfileCommon's base type and stops before ProfileBase, taking
                // only the public instance properties each class declares itself. For
                // ProfileCommon : A : ProfileBase, only A's properties are collected.
                for (var type = typeof(ProfileCommon).BaseType; type != typeof(ProfileBase); type = type.BaseType)
                    foreach (var property in type.GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public))
                        properties.Add((SettingsProperty)createProperty.Invoke(null, new object[] { property }));
                SetStatic(typeof(ProfileBase), "_properties", properties);
                // The flag is set only after every step has succeeded, so if a step throws, the
                // next call tries the whole install again.
                _accounts = true;
            }
        }

        private static System.Configuration.Configuration Open()
        {
            // Test.config must sit in the AppDomain's base directory, which is the test output
            // folder.
            var map = new ExeConfigurationFileMap { ExeConfigFilename = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Test.config") };
            return ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
        }

        private static void SetStatic(Type type, string field, object value)
        {
            // The field must exist as a non-public static field on that exact type, or GetField
            // returns null and this line throws.
            type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
        }
    }
}
