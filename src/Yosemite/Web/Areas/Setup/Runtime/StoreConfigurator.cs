/*
 * Runs the Setup area's store provisioning in the background and exposes its progress for polling.
 * Start records the option, user token and culture, replaces the progress object and launches
 * Configure on the thread pool. Configure creates the seller and store through the demo builder
 * service as needed and polls store creation until it completes. It then writes the store id,
 * services path and theme into the application's web.config. These fields are shared between the
 * request thread and the background run, and any exception ends the run with Error set and the
 * exception's message shown.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Xml.XPath;
using Melreza.WebStore.Yosemite.Web.Areas.Setup.Resources.Controllers;
using Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime.Services;
using Melreza.WebStore.Yosemite.Web.Areas.Setup.Resources.Runtime;
using CreateStoreConfiguration = Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime.Services.CreateStoreConfiguration;
using StoreConfiguratorResources = Melreza.WebStore.Yosemite.Web.Areas.Setup.Resources.Runtime.StoreConfigurator;

namespace Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime
{
    public class StoreConfigurator
    {
        /// <summary>
        /// Total used in each progress message; the messages number the steps 1 to 5 as the run
        /// advances.
        /// </summary>
        internal const Int32 StepCount = 5;
        private readonly String _servicesPath;
        private readonly IDemoBuilderService _demoBuilderService;

        private ConfigurationProgress _progress;
        private ConfigurationOption _option;
        private String _userToken;
        private Int32 _cultureId;

        public StoreConfigurator(String servicesPath, IDemoBuilderService demoBuilderService)
        {
            _servicesPath = servicesPath;
            _demoBuilderService = demoBuilderService;
        }

        public ConfigurationProgress Progress { get { return _progress; } }

        /// <summary>
        /// Each call replaces Progress, so a poller holding the old object sees no further updates.
        /// A call while a run is in progress (a reloaded Start page) leaves that run as it is.
        /// </summary>
        public void Start(ConfigurationOption option, String userToken, Int32 cultureId)
        {
            if (_progress != null && !_progress.Complete && !_progress.Error)
                return;

            _progress = new ConfigurationProgress();
            _option = option;
            _userToken = userToken;
            _cultureId = cultureId;

            // The task is not awaited, so Start returns at once and the caller learns the outcome
            // only through Progress.
            Task.Run(() => Configure());
        }

        private async void Configure()
        {
            try
            {
                // Step 1 runs only when the seller is not yet on record; an existing seller goes
                // straight to store handling.
                if (!_option.SellerExists)
                {
                    Progress.Progress = 5;
                    Progress.Message = String.Format(SetupController.ProgressMessage, 1, StepCount, SetupController.CreateSeller);
                    _demoBuilderService.CreateSeller(new CreateSellerRequest(_userToken, _option.SellerCode));
                }

                Guid storeId;
                // With no store chosen, a store is created on the service and polled; otherwise
                // the given id is used as is and the creation steps are skipped.
                if (!_option.StoreId.HasValue)
                {
                    Progress.Progress = 10;
                    Progress.Message = String.Format(SetupController.ProgressMessage, 2, StepCount, SetupController.CreateStore);
                    var beginResponse = _demoBuilderService.BeginCreateStore(new BeginCreateStoreRequest(_userToken, _option.StoreCode, (CreateStoreConfiguration)_option.Configuration, _option.Options, _cultureId));

                    await Task.Delay(500);

                    CreateStoreProgressResponse progressResponse = null;
                    do
                    {
                        var request = new CreateStoreProgressRequest(beginResponse.StoreId);
                        progressResponse = await _demoBuilderService.CreateStoreProgressAsync(request);

                        // Maps the service's figure into this run's range: a reported 50 gives 5 +
                        // 45 = 50, and a reported 100 gives 95, matching the value set after the
                        // loop. A reported 0 moves the bar back from 10 to 5.
                        Progress.Progress = 5 + progressResponse.Progress * 0.9;
                        Progress.Message = String.Format(SetupController.ProgressMessage, 3, StepCount, SetupController.CreateStore + " - " + progressResponse.Operation);

                        // Polls every half second with no limit on attempts; the loop ends only
                        // when the service reports Completed or an exception aborts the run.
                        await Task.Delay(500);
                    } while (!progressResponse.Completed);

                    storeId = beginResponse.StoreId;
                }
                else
                    storeId = _option.StoreId.Value;

                Progress.Progress = 95;
                Progress.Message = String.Format(SetupController.ProgressMessage, 4, StepCount, SetupController.ModifyConfigFile);
                await Task.Delay(1000);
                ModifyConfiguration(storeId);

                Progress.Progress = 100;
                Progress.Message = String.Format(SetupController.ProgressMessage, 5, StepCount, SetupController.Finished);
                Progress.Complete = true;
            }
            catch (Exception ex)
            {
                // Complete stays false here, so the guard in Start lets a later call begin a new
                // run.
                Progress.Error = true;
                Progress.Message = ex.Message;
            }
        }

        private void ModifyConfiguration(Guid storeId)
        {
            // Edits the application's root web.config, not the Setup area's file that SetupModule
            // reads.
            var filePath = Path.Combine(System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath, "web.config");
            try
            {
                var webConfig = XDocument.Load(filePath);
                // XPathSelectElement returns null when the element is absent, and EnsureAttribute
                // then throws a NullReferenceException that Configure reports as the run's error.
                var client = webConfig.XPathSelectElement("//melreza/webStoreClient");
                EnsureAttribute(client, "storeId", storeId.ToString("D"));
                EnsureAttribute(client, "servicesPath", _servicesPath);

                var yosemite = webConfig.XPathSelectElement("//yosemite");
                EnsureAttribute(yosemite, "theme", _option.Theme);

                webConfig.Save(filePath);
            }
            catch (UnauthorizedAccessException ex)
            {
                // Only access-denied failures are wrapped, with a message carrying the path and
                // the values that would have been written; other errors reach Configure unchanged.
                throw new Exception(String.Format(StoreConfiguratorResources.WebConfigAccessDeniedError, filePath, _servicesPath, storeId.ToString("D")), ex);
            }
        }

        /// <summary>
        /// Sets the attribute, adding it when absent, so repeated runs overwrite it rather than
        /// duplicate it; a null value throws in both branches.
        /// </summary>
        private void EnsureAttribute(XElement element, String attributeName, String value)
        {
            var attribute = element.Attribute(attributeName);
            if (attribute == null)
            {
                attribute = new XAttribute(attributeName, value);
                element.Add(attribute);
            }
            else
                attribute.Value = value;
        }
    }
}
