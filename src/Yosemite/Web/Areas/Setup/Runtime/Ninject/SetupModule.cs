/*
 * Registers the Setup area's dependencies with Ninject, reading settings and WCF endpoints from
 * the area's own web.config rather than the application's main configuration. Load opens that file
 * once, and the binding lambdas capture the same Configuration object, so each channel is built
 * against it. StoreConfigurator is a singleton given the services path from that file. The store
 * context manager is rebound to a per-request implementation backed by an application cache. The
 * three WCF contracts are registered under the name "Setup", so callers must resolve them by that
 * name.
 */
using System.Configuration;
using System.ServiceModel.Configuration;
using System.Web.Hosting;
using Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime.Providers;
using Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime;
using Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime.Helpers;
using Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime.Services;
using Melreza.WebStore.Yosemite.Web.Runtime.Cache;
using Melreza.WebStore.Yosemite.Web.Runtime.Managers;
using Melreza.WebStore.Yosemite.Web.Runtime.Providers;
using Melreza.WebStore.Services.Contract;
using Ninject;
using Ninject.Modules;
using Ninject.Parameters;
using Ninject.Web.Common;

namespace Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime.Ninject
{
    public class SetupModule : NinjectModule
    {
        public const string Name = "Setup";

        public override void Load()
        {
            // Configuration
            var configurationMap = new ExeConfigurationFileMap { ExeConfigFilename = HostingEnvironment.MapPath("~/Areas/Setup/web.config")};
            var setupConfiguration = ConfigurationManager.OpenMappedExeConfiguration(configurationMap, ConfigurationUserLevel.None);
            Bind<SetupConfigurationHelper>().ToSelf().InSingletonScope();
            // Indexing Settings with a missing key gives null, so reading Value throws during Load
            // if Setup-ServicesPath is absent from the Setup web.config.
            var servicesPath = setupConfiguration.AppSettings.Settings["Setup-ServicesPath"].Value;

            // Services
            Bind<StoreConfigurator>()
                .ToSelf()
                .InSingletonScope()
                .WithConstructorArgument("servicesPath", servicesPath);
            Bind<IRouteProvider>().To<SetupRouteProvider>().InSingletonScope();
            Bind<IBundleProvider>().To<SetupScriptBundleProvider>().InSingletonScope();
            // Rebind replaces any earlier IStoreContextManager binding. The cacheManager argument
            // is resolved at activation as the ICacheManager named "application", built with the
            // cache profiles storeContextManager and long.
            Rebind<IStoreContextManager>().To<ConfigurableStoreContextManager>().InRequestScope().WithConstructorArgument("cacheManager", c => c.Kernel.Get<ICacheManager>("application", new ConstructorArgument("cacheProfiles", new[] { "storeContextManager", "long" })));

            // WCF Services
            Bind<IDemoBuilderService>().ToMethod(c =>
            {
                // A new ConfigurationChannelFactory is built on every resolution from the endpoint
                // named demoBuilderServiceClient in the Setup configuration; no scope is set, so
                // every request gets a fresh channel.
                var channelFactory = new ConfigurationChannelFactory<IDemoBuilderService>("demoBuilderServiceClient", setupConfiguration, null);
                return channelFactory.CreateChannel();
            }).Named(Name);

            Bind<IActivationService>().ToMethod(c =>
            {
                var channelFactory = new ConfigurationChannelFactory<IActivationService>("activationServiceClient", setupConfiguration, null);
                return channelFactory.CreateChannel();
            }).Named(Name);

            Bind<IAdministrationService>().ToMethod(c =>
            {
                var channelFactory = new ConfigurationChannelFactory<IAdministrationService>("administrationServiceClient", setupConfiguration, null);
                return channelFactory.CreateChannel();
            }).Named(Name);
        }
    }
}
