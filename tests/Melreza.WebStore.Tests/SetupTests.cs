/*
 * Drives SetupController's account, configuration and start actions against a services program
 * that the SetupServices fixture launches. SetupClient reads Test.config for the services path and
 * the channel endpoints. Its Call method replays the context's response cookies into the request,
 * builds a controller with the Setup area routes, validates the model into ModelState and invokes
 * the action, so several Calls on one context behave like one browser session. SetupSite runs the
 * full start flow in a separate application domain. All tests share one fixture, so accounts and
 * sellers persist between tests, and each test uses its own e-mail addresses and seller codes.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceModel.Configuration;
using System.Threading;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.SessionState;
using System.Xml.Linq;
using Melreza.WebStore.Services.Contract;
using Melreza.WebStore.Yosemite.Web.Areas.Setup;
using Melreza.WebStore.Yosemite.Web.Areas.Setup.Controllers;
using Melreza.WebStore.Yosemite.Web.Areas.Setup.Models;
using Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime;
using Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime.Helpers;
using Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime.Services;
using Xunit;
using SetupTexts = Melreza.WebStore.Yosemite.Web.Areas.Setup.Resources.Controllers.SetupController;

namespace Melreza.WebStore.Tests
{
    /// <summary>
    /// The setup's channels to the stand-in services, made from Test.config as SetupModule makes them from
    /// Areas/Setup/web.config, and SetupController's actions called through them as requests to a site in a folder.
    /// </summary>
    public class SetupClient
    {
        /// <summary>
        /// This is the base address of the services, read from the Setup-ServicesPath app setting.
        /// SetupServices starts the program on its port.
        /// </summary>
        public readonly string ServicesPath;
        /// <summary>
        /// This folder serves as the site's root: MapPath and the web.config write both resolve
        /// into it.
        /// </summary>
        public readonly string SiteFolder;
        public readonly IActivationService Activation;
        public readonly IDemoBuilderService DemoBuilder;
        public readonly IAdministrationService Administration;
        public readonly StoreConfigurator StoreConfigurator;

        public SetupClient(string siteFolder)
        {
            // Test.config is read from the test's base directory, not from the process's own
            // configuration file.
            var map = new ExeConfigurationFileMap { ExeConfigFilename = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Test.config") };
            var configuration = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
            ServicesPath = configuration.AppSettings.Settings["Setup-ServicesPath"].Value;
            SiteFolder = siteFolder;
            // Each factory finds its endpoint by client name in Test.config's service model
            // section. With a null address, it uses the address configured there.
            Activation = new ConfigurationChannelFactory<IActivationService>("activationServiceClient", configuration, null).CreateChannel();
            DemoBuilder = new ConfigurationChannelFactory<IDemoBuilderService>("demoBuilderServiceClient", configuration, null).CreateChannel();
            Administration = new ConfigurationChannelFactory<IAdministrationService>("administrationServiceClient", configuration, null).CreateChannel();
            // StoreConfigurator shares the DemoBuilder channel and receives the services path that
            // the Start test later finds in the site's web.config.
            StoreConfigurator = new StoreConfigurator(ServicesPath, DemoBuilder);
        }

        /// <summary>
        /// The password "secret" is the one the login and authentication checks reuse.
        /// </summary>
        public static NewAccountViewModel NewAccount(string email)
        {
            return new NewAccountViewModel { FirstName = "Ann", LastName = "Smith", Email = email, Password = "secret" };
        }

        /// <summary>
        /// Calls an action of a SetupController as a request of the context would, with the cookies the context's earlier
        /// responses set and the model, if any, validated.
        /// </summary>
        public ActionResult Call(HttpContext context, object model, Func<SetupController, ActionResult> action)
        {
            // Cookies that earlier responses set, such as Setup-UserToken, are copied into this
            // request, so an action sees the account that an earlier NewAccount or Login created.
            foreach (string name in context.Response.Cookies.AllKeys)
            {
                context.Request.Cookies.Set(context.Response.Cookies.Get(name));
            }

            // Area routes are registered into a fresh collection on each call, so the UrlHelper
            // can build Setup URLs such as /Setup/Configuration.
            var routes = new RouteCollection();
            new SetupAreaRegistration().RegisterArea(new AreaRegistrationContext("Setup", routes));
            // The "area" data token keeps URL generation inside the Setup area.
            var requestContext = new RequestContext(new SiteContext(context, SiteFolder), new RouteData { DataTokens = { { "area", "Setup" } } });
            var controller = new SetupController(Activation, DemoBuilder, Administration, new SetupConfigurationHelper(), StoreConfigurator);
            controller.ControllerContext = new ControllerContext(requestContext, controller);
            controller.Url = new UrlHelper(requestContext, routes);
            if (model != null)
            {
                // No model binding takes place, so validation runs here by hand. Each error goes
                // into ModelState under its member name, as binding would have placed it.
                var metadata = ModelMetadataProviders.Current.GetMetadataForType(() => model, model.GetType());
                // The container is null because the model is the top-level object.
                foreach (var result in ModelValidator.GetModelValidator(metadata, controller.ControllerContext).Validate(null))
                {
                    controller.ModelState.AddModelError(result.MemberName, result.Message);
                }
            }

            // The action runs after validation, so it sees the errors just as it would after
            // binding.
            return action(controller);
        }

        /// <summary>The context of a request to a site in the given folder.</summary>
        private class SiteContext : HttpContextWrapper
        {
            private readonly string _folder;

            public SiteContext(HttpContext context, string folder) : base(context)
            {
                _folder = folder;
            }

            /// <summary>
            /// Server is the only member overridden, and a new SiteServer is made on each read.
            /// Every other detail of the request comes from the wrapped context.
            /// </summary>
            public override HttpServerUtilityBase Server
            {
                get { return new SiteServer(_folder); }
            }
        }

        private class SiteServer : HttpServerUtilityBase
        {
            private readonly string _folder;

            public SiteServer(string folder)
            {
                _folder = folder;
            }

            public override string MapPath(string path)
            {
                // TrimStart removes every leading '~' and '/', so "~/web.config" maps to the
                // folder plus "web.config", and a plain "web.config" maps to the same place.
                return Path.Combine(_folder, path.TrimStart('~', '/'));
            }
        }
    }

    /// <summary>
    /// The stand-in services program started on the port of Test.config's Setup-ServicesPath, and a site folder with its
    /// themes and web.config.
    /// </summary>
    public class SetupServices : IDisposable
    {
        private readonly Process _process;
        /// <summary>
        /// A new temporary folder for each fixture keeps separate runs from sharing a site.
        /// </summary>
        public readonly SetupClient Client = new SetupClient(Path.Combine(Path.GetTempPath(), "setup-" + Guid.NewGuid().ToString("N")));

        public SetupServices()
        {
            string program = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StandInServices.exe");
            // The program gets the port of ServicesPath as its only argument. Standard output is
            // redirected so the next line can read from it.
            _process = Process.Start(new ProcessStartInfo("mono", "\"" + program + "\" " + new Uri(Client.ServicesPath).Port) { UseShellExecute = false, RedirectStandardOutput = true });
            // Waits for the program's first line of output before any test calls the services. If
            // the program writes nothing, the constructor blocks here.
            _process.StandardOutput.ReadLine();

            // Only Default and Setup theme folders exist, and the Configuration test expects only
            // Default among the available themes, so Setup is not offered.
            Directory.CreateDirectory(Path.Combine(Client.SiteFolder, "Themes", "Default"));
            Directory.CreateDirectory(Path.Combine(Client.SiteFolder, "Themes", "Setup"));
            // The first web.config names the theme Old, so the Start test can see it rewritten to
            // Default.
            File.WriteAllText(Path.Combine(Client.SiteFolder, "web.config"), "<configuration><melreza><webStoreClient storeId=\"00000000-0000-0000-0000-000000000000\" /></melreza><yosemite theme=\"Old\" /></configuration>");
        }

        public void Dispose()
        {
            // The program is stopped before its site folder is deleted.
            _process.Kill();
            Directory.Delete(Client.SiteFolder, true);
        }
    }

    /// <summary>
    /// Runs in an application domain of its own whose application path is the site folder, the one whose web.config
    /// StoreConfigurator writes.
    /// </summary>
    public class SetupSite : MarshalByRefObject
    {
        /// <summary>
        /// Signs a new account in, chooses a new seller and store, starts the configuration and follows GetProgress to its
        /// end, then opens Summary; answers the user token and the last progress (complete with Summary shown, progress, message).
        /// </summary>
        public Tuple<string, bool, double, string> Start(string siteFolder)
        {
            // A new seller START with a new, pre-configured store MAIN, sample customers and
            // orders, and the Default theme.
            var choice = new ConfigurationViewModel { Seller = "START", NewStore = "MAIN", Configuration = StoreConfiguration.PreConfigured, SampleCustomersAndOrders = true, Theme = "Default" };
            var client = new SetupClient(siteFolder);
            // Not TestHttp's context, which makes the tests' folder the application's.
            var context = new HttpContext(new HttpRequest("", "http://127.0.0.1/", ""), new HttpResponse(new StringWriter()));
            // An in-process, cookie-based session is attached so that the controller's session
            // state works on this hand-made context.
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("site", new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            // The same context carries the user token cookie from NewAccount into Configuration,
            // Start and every GetProgress call.
            client.Call(context, SetupClient.NewAccount("start@example.com"), c => c.NewAccount(SetupClient.NewAccount("start@example.com")));
            client.Call(context, choice, c => c.Configuration(choice));
            client.Call(context, null, c => c.Start());
            ConfigurationProgress progress;
            var deadline = DateTime.UtcNow.AddSeconds(30);
            // Polls every 200 ms until the progress is complete, reports an error, or 30 seconds
            // pass. The last progress read is kept for the result in every case.
            while (!(progress = (ConfigurationProgress)((JsonResult)client.Call(context, null, c => c.GetProgress())).Data).Complete && !progress.Error && DateTime.UtcNow < deadline)
            {
                Thread.Sleep(200);
            }

            // Summary opens before the application restarts on the new web.config.
            var summary = client.Call(context, null, c => c.Summary());
            // The second item is true only when the progress completed and Summary answered a
            // view.
            return Tuple.Create(context.Request.Cookies.Get("Setup-UserToken").Value, progress.Complete && summary is ViewResult, progress.Progress, progress.Message);
        }
    }

    /// <summary>
    /// One SetupServices instance, and so one services program and one site folder, serves every
    /// test in this class.
    /// </summary>
    public class SetupTests : IClassFixture<SetupServices>
    {
        private readonly SetupServices _services;
        private readonly SetupClient _client;

        public SetupTests(SetupServices services)
        {
            _services = services;
            _client = services.Client;
        }

        [Fact]
        public void NewAccountCreatesTheAccountAndSignsItIn()
        {
            var context = TestHttp.NewContext();

            var result = (JavaScriptResult)_client.Call(context, NewAccount("new@example.com"), c => c.NewAccount(NewAccount("new@example.com")));

            // NewAccount answers a script that sends the browser to Configuration, with the URL
            // built from the registered area routes.
            Assert.Equal("document.location.href='/Setup/Configuration';", result.Script);
            // The new account has a token but no seller yet.
            Assert.False(_client.DemoBuilder.GetSellerInformation(new GetSellerInformationRequest(context.Response.Cookies.Get("Setup-UserToken").Value)).Exists);
        }

        [Fact]
        public void NewAccountRefusesAMissingFieldAndAnEmailInUse()
        {
            var missing = NewAccount("missing@example.com");
            missing.LastName = null;
            SetupController controller = null;
            // The controller is captured inside the action so its ModelState can be read
            // afterwards.
            Assert.IsType<PartialViewResult>(_client.Call(TestHttp.NewContext(), missing, c => (controller = c).NewAccount(missing)));
            Assert.True(controller.ModelState["LastName"].Errors.Any());
            // The refused account was never created, so authenticating it answers null.
            Assert.Null(_client.Activation.AuthenticateUser("missing@example.com", "secret"));

            _client.Call(TestHttp.NewContext(), NewAccount("used@example.com"), c => c.NewAccount(NewAccount("used@example.com")));
            Assert.IsType<PartialViewResult>(_client.Call(TestHttp.NewContext(), NewAccount("used@example.com"), c => (controller = c).NewAccount(NewAccount("used@example.com"))));
            Assert.Equal(SetupTexts.NewAccountDuplicateEmail, controller.ModelState["Email"].Errors.Single().ErrorMessage);
        }

        [Fact]
        public void LoginSignsInAndRefusesAWrongPassword()
        {
            _client.Call(TestHttp.NewContext(), NewAccount("login@example.com"), c => c.NewAccount(NewAccount("login@example.com")));

            var wrong = new LoginViewModel { Email = "login@example.com", Password = "wrong" };
            SetupController controller = null;
            Assert.IsType<PartialViewResult>(_client.Call(TestHttp.NewContext(), wrong, c => (controller = c).Login(wrong)));
            // Wrong credentials are an error of the whole model, stored under the empty key.
            Assert.Equal(SetupTexts.LoginInvalidCredentials, controller.ModelState[string.Empty].Errors.Single().ErrorMessage);

            var right = new LoginViewModel { Email = "login@example.com", Password = "secret" };
            Assert.IsType<JavaScriptResult>(_client.Call(TestHttp.NewContext(), right, c => c.Login(right)));
        }

        [Fact]
        public void StartCreatesTheSellerAndTheStoreAndWritesTheWebConfig()
        {
            // The new domain copies this domain's setup. It is then given the site folder and "/"
            // as its application's physical and virtual paths.
            var site = AppDomain.CreateDomain("site", null, AppDomain.CurrentDomain.SetupInformation);
            site.SetData(".appPath", _client.SiteFolder + "/");
            site.SetData(".appVPath", "/");
            Tuple<string, bool, double, string> end;
            try
            {
                // SetupSite is created inside the site domain and called through a proxy. Only the
                // tuple of strings, a bool and a double crosses back.
                end = ((SetupSite)site.CreateInstanceAndUnwrap(typeof(SetupSite).Assembly.FullName, typeof(SetupSite).FullName)).Start(_client.SiteFolder);
            }
            finally
            {
                // The domain is unloaded even when Start throws.
                AppDomain.Unload(site);
            }

            // If the assertion fails, the last progress message becomes its text.
            Assert.True(end.Item2, end.Item4);
            Assert.Equal(100, end.Item3);
            var seller = _client.DemoBuilder.GetSellerInformation(new GetSellerInformationRequest(end.Item1));
            Assert.Equal("START", seller.Code);
            var webConfig = XDocument.Load(Path.Combine(_client.SiteFolder, "web.config"));
            var storeClient = webConfig.Root.Element("melreza").Element("webStoreClient");
            // The rewritten web.config holds the MAIN store's id in "D" format, the services path
            // and the Default theme.
            Assert.Equal(seller.Stores.Single(s => s.Code == "MAIN").StoreId.ToString("D"), storeClient.Attribute("storeId").Value);
            Assert.Equal(_client.ServicesPath, storeClient.Attribute("servicesPath").Value);
            Assert.Equal("Default", webConfig.Root.Element("yosemite").Attribute("theme").Value);
        }

        [Fact]
        public void ConfigurationOffersTheSellersStoresAndRefusesAnotherStoreId()
        {
            var context = TestHttp.NewContext();
            _client.Call(context, NewAccount("existing@example.com"), c => c.NewAccount(NewAccount("existing@example.com")));
            var token = context.Response.Cookies.Get("Setup-UserToken").Value;
            _client.DemoBuilder.CreateSeller(new CreateSellerRequest(token, "EXISTING"));
            // The seller and a blank store are made directly through the services, outside the
            // controller, so Configuration must find them on its own.
            var store = _client.DemoBuilder.BeginCreateStore(new BeginCreateStoreRequest(token, "OLD", CreateStoreConfiguration.Blank, null, 1033)).StoreId;

            var model = (ConfigurationViewModel)((ViewResult)_client.Call(context, null, c => c.Configuration())).Model;
            Assert.True(model.SellerExists);
            Assert.Equal("EXISTING", model.Seller);
            Assert.Equal(new[] { "Default" }, model.AvailableThemes.Select(t => t.Value));
            Assert.Contains(model.AvailableStores, s => s.Value == store.ToString());

            // A new random Guid belongs to none of the seller's stores.
            var unknown = new ConfigurationViewModel { SellerExists = true, Seller = "EXISTING", StoreId = Guid.NewGuid(), Theme = "Default" };
            SetupController controller = null;
            Assert.IsType<ViewResult>(_client.Call(context, unknown, c => (controller = c).Configuration(unknown)));
            Assert.Equal(SetupTexts.ConfigurationInvalidStoreIdErrorMessage, controller.ModelState["StoreId"].Errors.Single().ErrorMessage);

            // The form's empty first configuration: an existing store needs none.
            var existing = new ConfigurationViewModel { SellerExists = true, Seller = "EXISTING", StoreId = store, Theme = "Default" };
            // Choosing an existing store with no configuration succeeds and redirects.
            Assert.IsType<RedirectToRouteResult>(_client.Call(context, existing, c => c.Configuration(existing)));
        }

        [Fact]
        public void ConfigurationRefusesASellerInUseAndAMissingStoreAndConfiguration()
        {
            _client.Activation.CreateUser("Other", "Seller", null, "other@example.com", "secret", false, null);
            // A different user owns seller USED.
            _client.DemoBuilder.CreateSeller(new CreateSellerRequest(_client.Activation.AuthenticateUser("other@example.com", "secret"), "USED"));
            var context = TestHttp.NewContext();
            _client.Call(context, NewAccount("second@example.com"), c => c.NewAccount(NewAccount("second@example.com")));

            // The seller "used" in lower case still collides with USED, and NewStore and
            // Configuration are missing. All three errors come back together.
            var choice = new ConfigurationViewModel { Seller = "used", Theme = "Default" };
            SetupController controller = null;
            Assert.IsType<ViewResult>(_client.Call(context, choice, c => (controller = c).Configuration(choice)));

            Assert.Equal(string.Format(SetupTexts.SellerAlreadyUsedErrorMessage, "used"), controller.ModelState["Seller"].Errors.Single().ErrorMessage);
            Assert.Equal(SetupTexts.ConfigurationNewStoreRequiredErrorMessage, controller.ModelState["NewStore"].Errors.Single().ErrorMessage);
            Assert.Equal(SetupTexts.ConfigurationConfigurationRequiredErrorMessage, controller.ModelState["Configuration"].Errors.Single().ErrorMessage);
        }

        private static NewAccountViewModel NewAccount(string email)
        {
            return SetupClient.NewAccount(email);
        }
    }
}
