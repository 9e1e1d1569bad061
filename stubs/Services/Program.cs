// Stands in for the maker's WCF services that the site reaches through client endpoints: the setup wizard's activation,
// demo builder and administration services, and the store server's adaptive-images extension. Hosts them with
// basicHttpBinding on http://127.0.0.1:<port>/<service name>, keeping what they are told in memory while it runs.
// Usage: mono StandInServices.exe [port]   (the port defaults to the Port appSetting)
using System;
using System.Configuration;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Threading;
using Melreza.WebStore.Client.Melreza_WebStore_Extensions_AdaptiveImages;
using Melreza.WebStore.Services.Contract;
using Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime.Services;

namespace StandInServices
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string port = args.Length > 0 ? args[0] : ConfigurationManager.AppSettings["Port"];
            string baseAddress = "http://127.0.0.1:" + port + "/";
            // Mono's service hosts keep pool threads waiting for requests: enough threads at once to answer without delay.
            ThreadPool.SetMinThreads(32, 32);

            Open(typeof(ActivationService), typeof(IActivationService), baseAddress + "ActivationService");
            Open(typeof(DemoBuilderService), typeof(IDemoBuilderService), baseAddress + "DemoBuilderService");
            Open(typeof(AdministrationService), typeof(IAdministrationService), baseAddress + "AdministrationService");
            Open(typeof(AdaptiveImagesService), typeof(AdaptiveImagesServices), baseAddress + "AdaptiveImagesServices");

            Console.WriteLine("Stand-in services ready on " + baseAddress);
            Thread.Sleep(Timeout.Infinite);
        }

        private static void Open(Type service, Type contract, string address)
        {
            var host = new ServiceHost(service, new Uri(address));
            // Exact: listens on 127.0.0.1 only, where the default binding would take every address.
            host.AddServiceEndpoint(contract, new BasicHttpBinding { HostNameComparisonMode = HostNameComparisonMode.Exact }, string.Empty);
            host.Description.Behaviors.Find<ServiceDebugBehavior>().IncludeExceptionDetailInFaults = true;
            host.Open();
        }
    }
}
