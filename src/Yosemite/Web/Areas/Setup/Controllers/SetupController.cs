/*
 * Runs the store setup wizard: the visitor signs in or creates an account, chooses a seller,
 * store, configuration and theme, then starts store configuration and polls its progress. Login
 * and NewAccount are posted by Ajax and, on success, return a script that sends the browser to
 * Configuration. The user token they obtain is kept in a cookie that every later step reads.
 * Configuration checks the choices against the seller information and the seller list, keeps the
 * accepted values in a session-held ConfigurationOption, and redirects to Start, which hands that
 * option, the token and the UI culture to StoreConfigurator. GetProgress and Summary then use
 * SetupConfigurationHelper and the configurator's Progress to report or confirm that the work is
 * complete.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Web;
using System.Web.Mvc;
using Melreza.WebStore.Services.Contract;
using Melreza.WebStore.Services.Contract.Data.Administration;
using Melreza.WebStore.Yosemite.Web.Areas.Setup.Models;
using Melreza.WebStore.Yosemite.Web.Areas.Setup.Resources;
using Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime;
using Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime.Helpers;
using Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime.Services;
using Melreza.WebStore.Yosemite.Web.Runtime.Web.Mvc;
using Ninject;

namespace Melreza.WebStore.Yosemite.Web.Areas.Setup.Controllers
{
    /// <summary>
    /// The three services are injected under their "Setup" bindings, and every action reaches them
    /// through the fields below.
    /// </summary>
    public class SetupController : System.Web.Mvc.Controller
    {
        /// <remarks>
        /// Service for authenticating and creating user accounts.
        /// </remarks>
        private readonly IActivationService _activationService;

        /// <remarks>
        /// Service for getting seller information and sending confirmation mails.
        /// </remarks>
        private readonly IDemoBuilderService _demoBuilderService;

        /// <remarks>
        /// Service for getting existing sellers.
        /// </remarks>
        private readonly IAdministrationService _administrationService;

        /// <remarks>
        /// Helper telling whether the setup is already configured.
        /// </remarks>
        private readonly SetupConfigurationHelper _setupConfigurationHelper;

        /// <remarks>
        /// Service for doing store configuration.
        /// </remarks>
        private readonly StoreConfigurator _storeConfigurator;

        /// <summary>
        /// Name of the cookie that holds the token returned by AuthenticateUser; only the UserToken
        /// property reads or writes it.
        /// </summary>
        private const string UserTokenCookieKey = "Setup-UserToken";
        /// <summary>
        /// Session key under which the ConfigurationOption filled by the Configuration POST is kept
        /// until Start and Configure read it.
        /// </summary>
        private const string ConfigurationOptionSessionKey = "Setup-ConfigurationOption";

        /// <summary>
        /// Theme folder names under ~/Themes that are never offered as choices; GetAvailableThemes
        /// compares against them ignoring case, so "_shared" is excluded too.
        /// </summary>
        private static IEnumerable<string> _excludedThemes = new[] { "Setup", "_Shared" };

        /// <remarks>
        /// Initializes a new instance of the <see cref="SetupController"/> class.
        /// </remarks>
        /// <param name="activationService">The activation service.</param>
        /// <param name="demoBuilderService">The demo builder service.</param>
        /// <param name="administrationService">The administration service.</param>
        /// <param name="setupConfigurationHelper">The setup configuration helper.</param>
        /// <param name="storeConfigurator">The store configurator.</param>
        public SetupController([Named("Setup")]IActivationService activationService, [Named("Setup")]IDemoBuilderService demoBuilderService, [Named("Setup")]IAdministrationService administrationService, SetupConfigurationHelper setupConfigurationHelper, StoreConfigurator storeConfigurator)
        {
            _activationService = activationService;
            _demoBuilderService = demoBuilderService;
            _administrationService = administrationService;
            _setupConfigurationHelper = setupConfigurationHelper;
            _storeConfigurator = storeConfigurator;
        }

        #region Index

        /// <remarks>
        /// The Index.
        /// </remarks>
        [HttpGet]
        public ActionResult Index()
        {
            return View();
        }

        #endregion

        #region RemindPassword

        /// <remarks>
        /// The RemindPassword.
        /// </remarks>
        [HttpGet]
        [NoCache]
        [AjaxOnly]
        public ActionResult RemindPassword()
        {
            var model = new RemindPasswordViewModel();

            return PartialView(model);
        }

        /// <remarks>
        /// The RemindPassword.
        /// </remarks>
        /// <param name="model">The model.</param>
        /// <returns>The <see cref="ActionResult"/>.</returns>
        [AjaxOnly]
        [HttpPost]
        public ActionResult RemindPassword(RemindPasswordViewModel model)
        {
            // When attribute validation fails, the partial view is returned with those errors and
            // Success keeps its default of false.
            if (ModelState.IsValid)
            {
                try
                {
                    // A false result from ResetPassword gets a generic summary error, while a
                    // thrown exception adds its full text as a summary error; Success is true only
                    // when the service returned true.
                    if (_activationService.ResetPassword(model.Email))
                    {
                        model.Success = true;
                    }
                    else
                    {
                        model.Success = false;
                        ModelState.AddModelError(string.Empty, Resources.Controllers.SetupController.UnknownErrorWhileResetingPassword);
                    }
                }
                catch (Exception e)
                {
                    ModelState.AddModelError(string.Empty, e.ToString());
                }
            }

            return PartialView(model);
        }

        #endregion

        #region Login

        /// <remarks>
        /// The Login.
        /// </remarks>
        [HttpGet]
        [NoCache]
        [AjaxOnly]
        public ActionResult Login()
        {
            var model = new LoginViewModel();

            return PartialView(model);
        }

        /// <remarks>
        /// The Login.
        /// </remarks>
        /// <param name="model">The model.</param>
        /// <returns>The <see cref="ActionResult"/>.</returns>
        [AjaxOnly]
        [HttpPost]
        public ActionResult Login(LoginViewModel model)
        {
            if (ModelState.IsValid)
            {
                try
                {
                    // The token is assigned before it is checked, so a failed attempt also
                    // rewrites the cookie with an empty value, which the getter then reads back as
                    // null.
                    UserToken = _activationService.AuthenticateUser(model.Email, model.Password);
                    if (string.IsNullOrEmpty(UserToken))
                    {
                        ModelState.AddModelError(string.Empty, Resources.Controllers.SetupController.LoginInvalidCredentials);
                    }
                    else
                    {
                        // The form is posted by Ajax, so instead of an HTTP redirect a script is
                        // returned that makes the browser itself load the Configuration page.
                        return JavaScriptRedirectToConfiguration();
                    }
                }
                catch (FaultException<AuthenticationStatus>)
                {
                    // A fault carrying an AuthenticationStatus is reported with the same message
                    // as an empty token, so the user sees one invalid-credentials error either
                    // way.
                    ModelState.AddModelError(string.Empty, Resources.Controllers.SetupController.LoginInvalidCredentials);
                }
                catch (Exception e)
                {
                    ModelState.AddModelError(string.Empty, e.ToString());
                }
            }

            return PartialView(model);
        }

        /// <summary>
        /// Reads the token from the request cookie and gives null when the cookie is missing or
        /// empty, so callers test it with IsNullOrEmpty.
        /// </summary>
        protected string UserToken
        {
            get
            {
                var cookie = Request.Cookies.Get(UserTokenCookieKey);
                if (cookie != null && !string.IsNullOrEmpty(cookie.Value))
                {
                    return cookie.Value;
                }
                return null;
            }
            set
            {
                // No expiry is set on the cookie, so it lasts only for the browser session.
                var cookie = new HttpCookie(UserTokenCookieKey, value);
                Response.SetCookie(cookie);
                // Mono's response does not add its cookies to the request's as ASP.NET's does; the
                // token is read back in this same request.
                Request.Cookies.Set(cookie);
            }
        }

        #endregion

        #region New Account

        /// <remarks>
        /// The NewAccount.
        /// </remarks>
        [HttpGet]
        public ActionResult NewAccount()
        {
            var model = new NewAccountViewModel();

            return PartialView(model);
        }

        /// <remarks>
        /// The NewAccount.
        /// </remarks>
        /// <param name="model">The model.</param>
        /// <returns>The <see cref="ActionResult"/>.</returns>
        [AjaxOnly]
        [HttpPost]
        public ActionResult NewAccount(NewAccountViewModel model)
        {
            if (ModelState.IsValid)
            {
                try
                {
                    // Creates the account with the caller's host address, then signs in with the
                    // same email and password so the user does not have to log in separately.
                    _activationService.CreateUser(model.FirstName, model.LastName, null, model.Email, model.Password, false, Request.UserHostAddress);
                    UserToken = _activationService.AuthenticateUser(model.Email, model.Password);
                    // If creation succeeded but no token comes back, the account already exists
                    // and the user stays on the form with an error, so a retry will hit the
                    // duplicate-email fault.
                    if (string.IsNullOrEmpty(UserToken))
                    {
                        ModelState.AddModelError(string.Empty, Resources.Controllers.SetupController.NewAccountUnableToGetUserTokenErrorMessage);
                    }
                    else
                    {
                        return JavaScriptRedirectToConfiguration();
                    }
                }
                catch (FaultException<MembershipCreateStatus> e)
                {
                    // Creation faults carry a MembershipCreateStatus; password and email problems
                    // are attached to their fields so the view shows them beside those inputs, and
                    // any other status becomes a summary error.
                    MembershipCreateStatus status = e.Detail;

                    switch (status)
                    {
                        case MembershipCreateStatus.InvalidPassword:
                            ModelState.AddModelError("Password", Resources.Controllers.SetupController.NewAccountInvalidPassword);
                            break;
                        case MembershipCreateStatus.InvalidEmail:
                            ModelState.AddModelError("Email", Resources.Controllers.SetupController.NewAccountInvalidEmail);
                            break;
                        case MembershipCreateStatus.DuplicateEmail:
                            ModelState.AddModelError("Email", Resources.Controllers.SetupController.NewAccountDuplicateEmail);
                            break;
                        default:
                            ModelState.AddModelError(string.Empty, Resources.Controllers.SetupController.NewAccountDefaultErrorMessage);
                            break;
                    }
                }
                catch (Exception e)
                {
                    ModelState.AddModelError(string.Empty, e.ToString());
                }
            }

            return PartialView(model);
        }

        /// <remarks>
        /// The Summary.
        /// </remarks>
        [HttpGet]
        public ActionResult Summary()
        {
            // Until the application restarts on the web.config just written, only the configurator knows it is done.
            if (!_setupConfigurationHelper.IsConfigured && (_storeConfigurator.Progress == null || !_storeConfigurator.Progress.Complete))
            {
                // Progress is null when the configurator has not been started in this process, so
                // a visitor who reaches Summary before any configuration has run is sent back to
                // Index.
                return RedirectToAction("Index", "Setup");
            }

            var dictionary = new Dictionary<string, string>();
            // Url.Action returns a relative path, which is resolved against the current request
            // URL to give an absolute address; the empty area and filterName keep the link out of
            // the Setup area.
            string frontUrl = new Uri(Request.Url, Url.Action("Index", "Home", new { filterName = string.Empty, area = string.Empty })).ToString();
            dictionary["FrontUrl"] = frontUrl;
            var confirmationType = SendConfirmationMailRequest.ConfirmationType.UsingMelrezaManagedBackOffice;
            // The confirmation mail is sent each time Summary is requested, with the current
            // culture's LCID, while Configure passes the UI culture's LCID to the configurator.
            _demoBuilderService.SendConfirmationMail(new SendConfirmationMailRequest(UserToken, Thread.CurrentThread.CurrentCulture.LCID, confirmationType, dictionary));
            return View();
        }

        #region New Store

        /// <summary>
        /// Lists the folder names under ~/Themes, removes the excluded ones and sorts them, e.g.
        /// folders Setup, Blue, _shared and Alpha give Alpha then Blue, with Alpha selected. With
        /// no theme folders a single blank item is inserted so First() cannot throw, and that blank
        /// value later makes Configure refuse to start.
        /// </summary>
        private IEnumerable<SelectListItem> GetAvailableThemes()
        {
            string themesBasePath = Server.MapPath("~/Themes");
            var list = Directory.GetDirectories(themesBasePath)
                .Select<string, string>(dir => Path.GetFileName(dir))
                .Except(_excludedThemes, StringComparer.OrdinalIgnoreCase)
                .Select(n => new SelectListItem { Text = n, Value = n })
                .OrderBy(sli => sli.Text)
                .ToList();

            if (!list.Any())
            {
                list.Insert(0, new SelectListItem());
            }

            list.First().Selected = true;

            return list;
        }

        /// <summary>
        /// Asks the demo builder service for the seller linked to the current token; each
        /// Configuration GET or POST calls this once.
        /// </summary>
        private GetSellerInformationResponse GetSellerInformation()
        {
            var request = new GetSellerInformationRequest()
                              {
                                  UserToken = UserToken,
                              };

            return _demoBuilderService.GetSellerInformation(request);
        }

        private void Initialize(ConfigurationViewModel model)
        {
            GetSellerInformationResponse response = GetSellerInformation();

            Initialize(response, model);
        }

        /// <summary>
        /// Builds the store choices with the "new store" entry, whose value is empty, always first;
        /// when the seller exists, its stores follow, sorted by code, with the StoreId as value,
        /// and model.Seller is replaced by the seller's code.
        /// </summary>
        private void Initialize(GetSellerInformationResponse sellerInformation, ConfigurationViewModel model)
        {
            var newStoreItem = new SelectListItem() { Value = string.Empty, Text = Resources.Controllers.SetupController.NewStoreSelectListItemText };
            var initialList = new List<SelectListItem>
                                  {
                                      newStoreItem
                                  };

            model.SellerExists = sellerInformation.Exists;
            model.AvailableStores = initialList;
            model.AvailableThemes = GetAvailableThemes();

            if (model.SellerExists)
            {
                model.Seller = sellerInformation.Code;

                SelectListItem[] stores = sellerInformation.Stores
                    .Select(s => new SelectListItem
                    {
                        Text = s.Code,
                        Value = s.StoreId.ToString()
                    })
                    .OrderBy(sli => sli.Text)
                    .ToArray();

                // AvailableStores already refers to initialList, so adding the stores here is
                // enough for them to appear in the model.
                initialList.AddRange(stores);
            }
        }

        /// <remarks>
        /// The Configuration.
        /// </remarks>
        [HttpGet]
        public ActionResult Configuration()
        {
            // Without a token cookie the user is sent back to Index; the POST and Start use the
            // same check.
            if (string.IsNullOrEmpty(UserToken))
            {
                return RedirectToAction("Index", "Setup");
            }

            // Prefills the seller and store code from the session, so a second visit in the same
            // session shows the values accepted earlier.
            var model = new ConfigurationViewModel()
                            {
                                Seller = ConfigurationOption.SellerCode,
                                NewStore = ConfigurationOption.StoreCode,
                            };

            Initialize(model);

            return View(model);
        }

        /// <remarks>
        /// The Configuration.
        /// </remarks>
        /// <param name="model">The model.</param>
        /// <returns>The <see cref="ActionResult"/>.</returns>
        [HttpPost]
        public ActionResult Configuration(ConfigurationViewModel model)
        {
            if (string.IsNullOrEmpty(UserToken))
            {
                return RedirectToAction("Index", "Setup");
            }

            // Fetched before validation so the same response serves both the checks and the
            // redisplay through Initialize.
            GetSellerInformationResponse sellerInformation = GetSellerInformation();

            if (ModelState.IsValid)
            {
                // An existing seller either picks one of its own stores by id or names a new store
                // whose code it does not already use (ignoring case) and picks a configuration. A
                // new seller needs a seller code unused among all sellers, plus a store code and a
                // configuration.
                if (sellerInformation.Exists)
                {
                    if (model.StoreId.HasValue)
                    {
                        // A posted id that is not among this seller's stores is rejected; choosing
                        // an existing store does not require a configuration.
                        if (!sellerInformation.Stores.Any(s => s.StoreId == model.StoreId.Value))
                        {
                            ModelState.AddModelError("StoreId", Resources.Controllers.SetupController.ConfigurationInvalidStoreIdErrorMessage);
                        }
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(model.NewStore))
                        {
                            ModelState.AddModelError("NewStore", Resources.Controllers.SetupController.ConfigurationNewStoreRequiredErrorMessage);
                        }

                        // Runs even when the required error was just added, so the NewStore field
                        // can carry both messages.
                        if (sellerInformation.Stores.Any(s => string.Equals(s.Code, model.NewStore, StringComparison.OrdinalIgnoreCase)))
                        {
                            ModelState.AddModelError("NewStore", Resources.Controllers.SetupController.ConfigurationStoreCodeAlreadyUsedErrorMessage);
                        }

                        if (!model.Configuration.HasValue)
                        {
                            ModelState.AddModelError("Configuration", Resources.Controllers.SetupController.ConfigurationConfigurationRequiredErrorMessage);
                        }
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(model.Seller))
                    {
                        ModelState.AddModelError("Seller", Resources.Controllers.SetupController.ConfigurationSellerRequiredErrorMessage);
                    }
                    else
                    {
                        Seller[] sellers = _administrationService.GetSellers();
                        // Seller codes are compared with InvariantCultureIgnoreCase here, while
                        // store codes use OrdinalIgnoreCase.
                        if (sellers.Any(s => string.Equals(s.Code, model.Seller, StringComparison.InvariantCultureIgnoreCase)))
                        {
                            ModelState.AddModelError("Seller", string.Format(Resources.Controllers.SetupController.SellerAlreadyUsedErrorMessage, model.Seller));
                        }
                    }

                    if (string.IsNullOrEmpty(model.NewStore))
                    {
                        ModelState.AddModelError("NewStore", Resources.Controllers.SetupController.ConfigurationNewStoreRequiredErrorMessage);
                    }

                    if (!model.Configuration.HasValue)
                    {
                        ModelState.AddModelError("Configuration", Resources.Controllers.SetupController.ConfigurationConfigurationRequiredErrorMessage);
                    }
                }

                // The theme is checked only when one was posted, against the folders present at
                // this moment; an empty theme passes here but is rejected later by Configure.
                if (!string.IsNullOrEmpty(model.Theme)
                    && !GetAvailableThemes().Any(t => string.Equals(t.Value, model.Theme, StringComparison.OrdinalIgnoreCase)))
                {
                    ModelState.AddModelError("Theme", Resources.Controllers.SetupController.InvalidConfiguration);
                }

                // Checked again because the rules above add errors after model binding's own
                // validation.
                if (ModelState.IsValid)
                {
                    ConfigurationOption.SellerExists = model.SellerExists;
                    ConfigurationOption.SellerCode = model.Seller;
                    ConfigurationOption.StoreId = model.StoreId;
                    ConfigurationOption.StoreCode = model.NewStore;
                    ConfigurationOption.Theme = model.Theme;
                    // When an existing store was chosen, Configuration may be null and the enum's
                    // default value is stored instead.
                    ConfigurationOption.Configuration = model.Configuration.GetValueOrDefault();
                    if (model.Configuration == StoreConfiguration.PreConfigured)
                    {
                        // IncludeOrders is written only for PreConfigured; for other types the
                        // Options dictionary keeps whatever it already held in this session.
                        ConfigurationOption.Options["IncludeOrders"] = model.SampleCustomersAndOrders;
                    }

                    // The POST redirects rather than rendering Start, so Start, a GET, reads
                    // everything it needs from the session.
                    return RedirectToAction("Start", "Setup");
                }
            }

            // Reached on any validation failure; the store and theme lists are not posted back, so
            // they are rebuilt before the form is shown again.
            Initialize(sellerInformation, model);

            return View(model);
        }

        /// <summary>
        /// Created on first access and stored in the session, so it is never null. The
        /// Configuration POST changes this same instance, and Start and Configure read it later.
        /// </summary>
        protected ConfigurationOption ConfigurationOption
        {
            get
            {
                var configurationOption = Session[ConfigurationOptionSessionKey] as ConfigurationOption;
                if (configurationOption == null)
                {
                    configurationOption = new ConfigurationOption();
                    Session[ConfigurationOptionSessionKey] = configurationOption;
                }

                return configurationOption;
            }
        }

        /// <remarks>
        /// The JavaScript Redirect.
        /// </remarks>
        /// <param name="url">The URL to redirect.</param>
        /// <returns>The <see cref="ActionResult"/>.</returns>
        private ActionResult JavaScriptRedirect(string url)
        {
            // The URL is placed between single quotes as given, and the client runs the returned
            // script to navigate.
            var script = string.Format("document.location.href='{0}';", url);
            return JavaScript(script);
        }

        private ActionResult JavaScriptRedirect(string action, string controller)
        {
            // Url.Action keeps the current route's area, so this points at the Setup area's
            // controller.
            string url = Url.Action(action, controller);
            return JavaScriptRedirect(url);
        }

        private ActionResult JavaScriptRedirectToConfiguration()
        {
            return JavaScriptRedirect("Configuration", "Setup");
        }

        #endregion

        /// <remarks>
        /// The Start.
        /// </remarks>
        [HttpGet]
        public ActionResult Start()
        {
            if (string.IsNullOrEmpty(UserToken))
            {
                return RedirectToAction("Index", "Setup");
            }

            // Runs on every Start request; if Configure only adds a model error and returns, the
            // view is still rendered.
            Configure();

            return View();
        }

        /// <summary>
        /// Gets Ajax request stating progress of the task.
        /// </summary>
        /// <returns>Task progress.</returns>
        [HttpPost]
        public JsonResult GetProgress()
        {
            ConfigurationProgress progress;
            // Once the helper reports the store configured, a fixed completed progress is
            // returned; otherwise the configurator's own Progress is sent, which is null if no
            // configuration has been started in this process.
            if (_setupConfigurationHelper.IsConfigured)
            {
                progress = new ConfigurationProgress()
                               {
                                   Complete = true,
                                   Progress = 100,
                                   Message = string.Format(Resources.Controllers.SetupController.ProgressMessage, 5, StoreConfigurator.StepCount, Resources.Controllers.SetupController.Finished),
                               };
            }
            else
            {
                progress = _storeConfigurator.Progress;
            }

            return Json(progress);
        }

        private void Configure()
        {
            // Seller code and theme are both required; a session holding a freshly created
            // ConfigurationOption has neither, so the configurator is not started and only a
            // summary error is added.
            if (string.IsNullOrEmpty(ConfigurationOption.SellerCode))
            {
                ModelState.AddModelError(string.Empty, Resources.Controllers.SetupController.InvalidConfiguration);
                return;
            }

            if (string.IsNullOrEmpty(ConfigurationOption.Theme))
            {
                ModelState.AddModelError(string.Empty, Resources.Controllers.SetupController.InvalidConfiguration);
                return;
            }

            // The UI culture's LCID is handed to the configurator together with the session
            // options and the user token.
            int lcid = Thread.CurrentThread.CurrentUICulture.LCID;
            _storeConfigurator.Start(ConfigurationOption, UserToken, lcid);
        }

        #endregion
    }
}
