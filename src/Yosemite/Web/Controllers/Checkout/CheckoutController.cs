/*
 * Runs a multi-step checkout (sign-in, addresses, shipping rate, payment) as partial views and
 * script responses. State that must survive between requests lives in session: the chosen shipping
 * and billing address ids for signed-in users, whole address view models for guest orders, and
 * whether billing matches shipping. Successful posts push addresses or shipping rates into the
 * basket manager. They then answer with a script that moves the client-side Knockout checkout
 * model to the next step and may report an analytics virtual page. Those page URLs are looked up
 * by event name in configuration, and an unknown name yields an empty string, which drops the
 * tracking call.
 */
using System;
using System.Linq;
using System.Web.Mvc;
using System.Web.Security;
using Melreza.WebStore.Client.Web.Security;
using Melreza.WebStore.Services.Contract.Data.Store;
using Melreza.WebStore.Yosemite.Web.Models.Account;
using Melreza.WebStore.Yosemite.Web.Models.Checkout;
using Melreza.WebStore.Yosemite.Web.Models.Shared;
using Melreza.WebStore.Yosemite.Web.Runtime.Configuration;
using Melreza.WebStore.Yosemite.Web.Runtime.Managers;
using Melreza.WebStore.Yosemite.Web.Runtime.Notifier;
using Melreza.WebStore.Yosemite.Web.Runtime.Profile;
using Melreza.WebStore.Yosemite.Web.Runtime.Web.Mvc;
using Address = Melreza.WebStore.Services.Contract.Data.Customer.Address;
using AddressesViewModel = Melreza.WebStore.Yosemite.Web.Models.Checkout.AddressesViewModel;
using IndexViewModel = Melreza.WebStore.Yosemite.Web.Models.Checkout.IndexViewModel;
using Country = Melreza.WebStore.Services.Contract.Data.Store.Country;
using Melreza.WebStore.Yosemite.Web.Runtime.Extensions;
using Region = Melreza.WebStore.Services.Contract.Data.Store.Region;

namespace Melreza.WebStore.Yosemite.Web.Controllers.Checkout
{
    /// <summary>
    /// Checkout controller.
    /// </summary>
    public class CheckoutController : BaseController
    {
        #region Properties

        /// <summary>
        /// Session keys shared by the session-backed properties below; each one holds a single
        /// value for the whole visitor session, not per basket.
        /// </summary>
        private const string BillingAddressSessionKey = "BillingAddress";
        private const string ShippingAddressSessionKey = "ShippingAddress";
        private const string BillingAddressIdSessionKey = "BillingAddressId";
        private const string ShippingAddressIdSessionKey = "ShippingAddressId";
        private const string BillingAddressIsTheSameSessionKey = "BillingAddressIsTheSame";
        /// <summary>
        /// Event names for analytics virtual pages. GetVirtualPageUrl matches each one
        /// case-insensitively against a configured page's On value, and a name with no configured
        /// page gives an empty URL.
        /// </summary>
        private const string AddressesSelectedVirtualPageOn = "AddressesSelected";
        private const string BillingAddressCreatedVirtualPageOn = "BillingAddressCreated";
        private const string CancelNewExpressOrderVirtualPageOn = "CancelNewExpressOrder";
        private const string ShippingAddressCreatedVirtualPageOn = "ShippingAddressCreated";
        private const string CancelNewShippingAddressVirtualPageOn = "CancelShippingAddress";
        private const string CancelNewBillingAddressVirtualPageOn = "CancelNewBillingAddress";
        private const string CancelAddressesSelectionVirtualPageOn = "CancelAddressesSelection";
        private const string BillingAndShippingAddressCreatedVirtualPageOn = "BillingAndShippingAddressCreated";
        private const string ExpressOrderBillingAddressCreatedVirtualPageOn = "ExpressOrderBillingAddressCreated";
        private const string ExpressOrderShippingAddressCreatedVirtualPageOn = "ExpressOrderShippingAddressCreated";
        private const string CancelExpressOrderNewBillingAddressVirtualPageOn = "CancelExpressOrderNewBillingAddress";
        private const string ExpressOrderBillingAndShippingCreatedVirtualPageOn = "ExpressOrderBillingAndShippingAddressCreated";
        private const string LogOutVirtualPageOn = "LogOut";
        private const string CancelNewAccountVirtualPageOn = "CancelNewAccount";
        private const string EditAccountVirtualPageOn = "EditAccount";
        private const string EditAddressesVirtualPageOn = "EditAddresses";
        private const string EditShippingVirtualPageOn = "EditShipping";
        private const string EditExpressOrderVirtualPageOn = "EditExpressOrder";
        private const string CancelPaymentVirtualPageOn = "CancelPayment";
        private const string CancelShippingVirtualPageOn = "CancelShipping";
        private const string ShippingSelectedVirtualPageOn = "ShippingSelected";

        /// <summary>
        /// Each of these is assigned once in the constructor; the basket manager is the only path
        /// by which addresses and shipping rates reach the order.
        /// </summary>
        private readonly IBasketManager _basketManager;
        private readonly IUserContextManager _userContextManager;
        private readonly IStoreContextManager _storeContextManager;
        private readonly YosemiteConfiguration _yosemiteConfiguration;

        /// <summary>
        /// Held on the controller instance, not in session. Address POST sets it and then calls
        /// Addresses() in the same request so the selection list reports the creation. Where it was
        /// never set, Addresses gives an empty TrackUrl.
        /// </summary>
        private string NewAddressPageTrack { get; set; }

        private Guid? _billingAddressId
        {
            // The as-cast yields null when the key was never set or holds another type, so callers
            // must check HasValue or accept a possible exception from Value.
            get { return Session[BillingAddressIdSessionKey] as Guid?; }
            set { Session[BillingAddressIdSessionKey] = value; }
        }

        private Guid? _shippingAddressId
        {
            get { return Session[ShippingAddressIdSessionKey] as Guid?; }
            set { Session[ShippingAddressIdSessionKey] = value; }
        }

        private AddressViewModel _billingAddress
        {
            get
            {
                // When the session holds no model, a blank one is created and written back through
                // the setter. Later reads therefore return that stored model, and EditAddress
                // edits it in place.
                return Session[BillingAddressSessionKey] as AddressViewModel ??
                    (_billingAddress = new AddressViewModel());
            }

            set { Session[BillingAddressSessionKey] = value; }
        }

        private AddressViewModel _shippingAddress
        {
            get
            {
                // A guest's first shipping form starts flagged as a shipping address with billing
                // marked as the same, so by default one address covers both roles.
                return Session[ShippingAddressSessionKey] as AddressViewModel ??
                    (_shippingAddress = new AddressViewModel { IsShippingAddress = true, BillingAddressIsTheSame = true });
            }
            set { Session[ShippingAddressSessionKey] = value; }
        }

        private bool _billingAddressIsTheSame
        {
            // Unboxing null throws, so this must not be read before Addresses POST or a
            // shipping-form Address POST has stored it. AddressesRecap reads it for signed-in
            // users.
            get { return (bool)Session[BillingAddressIsTheSameSessionKey]; }
            set { Session[BillingAddressIsTheSameSessionKey] = value; }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CheckoutController" /> class.
        /// </summary>
        /// <param name="yosemiteConfiguration">The yosemite configuration.</param>
        /// <param name="userContextManager">The user context manager.</param>
        /// <param name="notifier">The notifier.</param>
        /// <param name="storeContextManager">The store context manager.</param>
        /// <param name="basketManager">The basket manager.</param>
        public CheckoutController(YosemiteConfiguration yosemiteConfiguration, IUserContextManager userContextManager, INotifier notifier, IStoreContextManager storeContextManager, IBasketManager basketManager)
            : base(userContextManager, notifier, yosemiteConfiguration)
        {
            _basketManager = basketManager;
            _userContextManager = userContextManager;
            _storeContextManager = storeContextManager;
            _yosemiteConfiguration = yosemiteConfiguration;
        }

        #endregion

        #region HttpGet Actions

        /// <summary>
        /// Indexes this instance.
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public ActionResult Index()
        {
            // Checkout cannot start without a basket, so the visitor is sent back to the basket
            // page.
            if (_basketManager.Basket == null)
            {
                return RedirectToAction("Index", "Basket");
            }

            // Signed-in users get the account-edit tracking page and guests the express-order one;
            // the other two URLs are the same for everyone.
            var model = new IndexViewModel
            {
                AuthenticationVirtualPage = GetVirtualPageUrl(User.Identity.IsAuthenticated ? EditAccountVirtualPageOn : EditExpressOrderVirtualPageOn),
                AddressesVirtualPage = GetVirtualPageUrl(EditAddressesVirtualPageOn),
                ShippingVirtualPage = GetVirtualPageUrl(EditShippingVirtualPageOn)
            };

            return View(model);
        }

        /// <summary>
        /// Paymentses this instance.
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [NoCache]
        public ActionResult Payments()
        {
            var model = new PaymentsViewModel();

            // Initialize fills the basket hash, totals and payment modes that this GET has no
            // posted data for.
            Initialize(model);

            return PartialView(model);
        }

        /// <summary>
        /// Addresses this instance.
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [NoCache]
        public ActionResult Addresses()
        {
            // Signed-in users who have at least one saved address choose from a list preset with
            // the ids in session. Guests, and users with no saved address, get the
            // shipping-address form instead.
            return _userContextManager.IsAuthenticated && _userContextManager.User.Profile.Addresses.Any() ? Addresses(_shippingAddressId, _billingAddressId) : EditAddress(true);
        }

        /// <summary>
        /// Addresses this instance.
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [NoCache]
        public ActionResult AddressesRecap()
        {
            var model = new AddressesRecapViewModel();

            if (_userContextManager.IsAuthenticated)
            {
                // Value throws if no shipping address id is in session, so this recap needs an
                // earlier selection or save. When billing is the same, BillingAddress stays null
                // and only one address is shown.
                model.ShippingAddress = GetModel(_shippingAddressId.Value);

                if (!_billingAddressIsTheSame)
                {
                    model.BillingAddress = GetModel(_billingAddressId.Value);
                }
            }
            else
            {
                // Guest models come from session and are created blank on first read, so this
                // branch never yields a null address.
                model.ShippingAddress = _shippingAddress;

                // Guests use the flag stored on the shipping model, not the session boolean used
                // for signed-in users.
                if (!_shippingAddress.BillingAddressIsTheSame)
                {
                    model.BillingAddress = _billingAddress;
                }
            }

            return PartialView(model);
        }

        /// <summary>
        /// Addresses this instance.
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [NoCache]
        public ActionResult Authentication()
        {
            return PartialView();
        }

        /// <summary>
        /// Addresses this instance.
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [NoCache]
        public ActionResult AuthenticationRecap()
        {
            var model = new AuthenticationRecapViewModel();

            // Anonymous visitors get an empty recap model.
            if (User.Identity.IsAuthenticated)
            {
                model.Email = _userContextManager.User.Email;
                model.LastName = _userContextManager.User.Profile.LastName;
                model.FirstName = _userContextManager.User.Profile.FirstName;
                model.MiddleName = _userContextManager.User.Profile.MiddleName;
                // The cast assumes the profile is a YosemiteProfile; any other profile type throws
                // InvalidCastException.
                model.GenderId = ((YosemiteProfile)_userContextManager.User.Profile).GenderId;
            }

            return PartialView(model);
        }

        /// <summary>
        /// Addresses this instance.
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [NoCache]
        [Authorize]
        public ActionResult NewAddress(Guid shippingAddressId, Guid billingAddressId, bool shipping)
        {
            // BillingAddressIsTheSame mirrors the shipping flag. EditMode makes Address POST go
            // back to the selection list instead of moving to the next step.
            var model = new AddressViewModel
            {
                EditMode = true,
                IsShippingAddress = shipping,
                BillingAddressIsTheSame = shipping
            };
            // The current selection is kept in session so the list can be shown again with the
            // same choices after the new address is saved.
            _billingAddressId = billingAddressId;
            _shippingAddressId = shippingAddressId;
            model.TrackBackUrl = GetVirtualPageUrl(shipping ? CancelNewShippingAddressVirtualPageOn : CancelNewBillingAddressVirtualPageOn);
            return EditAddress(model);
        }

        /// <summary>
        /// Addresses this instance.
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [NoCache]
        public ActionResult NewAccount()
        {
            // CheckoutMode and the cancel tracking URL let the account form behave as a checkout
            // step.
            var model = new NewAccountViewModel { CheckoutMode = true, TrackBackUrl = GetVirtualPageUrl(CancelNewAccountVirtualPageOn) };
            return PartialView(model);
        }

        /// <summary>
        /// Edits the account.
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [NoCache]
        public ActionResult EditAccount()
        {
            // TrackUrl points at the log-out virtual page.
            var model = new EditAccountViewModel { TrackUrl = GetVirtualPageUrl(LogOutVirtualPageOn) };
            return PartialView(model);
        }

        /// <summary>
        /// Addresses this instance.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns></returns>
        [HttpPost]
        public ActionResult Payments(PaymentsViewModel model)
        {
            // A valid choice is handed to the analytics controller with the basket hash and
            // payment mode. An invalid one is shown again, and Initialize keeps the posted hash
            // because it only fills a missing one.
            if (ModelState.IsValid)
            {
                return RedirectToAction("PaymentTracking", "Analytics", new { BasketHash = model.BasketHash, PaymentMode = model.PaymentMode });
            }

            Initialize(model);

            return PartialView(model);
        }

        /// <summary>
        /// Addresses this instance.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns></returns>
        [Authorize]
        [HttpPost]
        public ActionResult Addresses(AddressesViewModel model)
        {
            if (ModelState.IsValid)
            {
                // A valid model is relied on to carry both ids, since Value is read on each. They
                // are stored in session for the recap and for later edits, then set on the basket.
                _shippingAddressId = model.ShippingAddressId;
                _billingAddressId = model.BillingAddressId;

                _basketManager.SetAddresses(model.ShippingAddressId.Value, model.BillingAddressId.Value);

                // Example: both ids equal gives true, and AddressesRecap then shows only the
                // shipping address.
                _billingAddressIsTheSame = _shippingAddressId == _billingAddressId;

                return SetCheckoutStep(2, GetVirtualPageUrl(AddressesSelectedVirtualPageOn));
            }
            else
            {
                // An invalid post needs the saved-address options rebuilt before the list is shown
                // again.
                Initialize(model);
            }

            return PartialView(model);
        }

        /// <summary>
        /// Addresses this instance.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns></returns>
        [HttpPost]
        public ActionResult Address(AddressViewModel model)
        {
            if (ModelState.IsValid)
            {
                // Captured before SaveAddress, which assigns AddressId when it creates an address
                // and on every guest save.
                var isNew = model.IsNew;

                SaveAddress(model);

                // Edit mode comes from the address-list flow. After saving, the list is shown
                // again, and a newly created address becomes the selected one in session.
                if (model.EditMode)
                {
                    if (isNew)
                    {
                        if (model.IsShippingAddress)
                        {
                            NewAddressPageTrack = GetVirtualPageUrl(ShippingAddressCreatedVirtualPageOn);
                            _shippingAddressId = model.AddressId;
                        }
                        else
                        {
                            NewAddressPageTrack = GetVirtualPageUrl(BillingAddressCreatedVirtualPageOn);
                            _billingAddressId = model.AddressId;
                        }
                    }

                    // This re-runs the GET branching. NewAddressPageTrack, set just above on this
                    // instance, becomes the list's TrackUrl.
                    return Addresses();
                }

                // Only a shipping form carries the choice of whether billing is the same, so a
                // billing post leaves the session flag as it was.
                if (model.IsShippingAddress)
                {
                    _billingAddressIsTheSame = model.BillingAddressIsTheSame;
                }

                // The addresses are complete when a billing form was posted, or a shipping form
                // with billing the same. In either case they go to the basket and the flow moves
                // to step 2.
                if (!model.IsShippingAddress || (model.IsShippingAddress && model.BillingAddressIsTheSame))
                {
                    string trackUrl;

                    if (_userContextManager.IsAuthenticated)
                    {
                        // When the shipping form covered both roles, no billing id is passed. When
                        // a billing form was posted, the billing id that SaveAddress just stored
                        // in session is used.
                        trackUrl = GetVirtualPageUrl(_billingAddressIsTheSame ? BillingAndShippingAddressCreatedVirtualPageOn : BillingAddressCreatedVirtualPageOn);
                        _basketManager.SetAddresses(_shippingAddressId.Value, model.IsShippingAddress ? null : _billingAddressId);
                    }
                    else
                    {
                        trackUrl = GetVirtualPageUrl(model.IsShippingAddress && model.BillingAddressIsTheSame ? ExpressOrderBillingAndShippingCreatedVirtualPageOn : ExpressOrderBillingAddressCreatedVirtualPageOn);
                        // Guests have no saved addresses, so raw address objects are built from
                        // the session models. GetAddress requires each model to have a CountryId.
                        _basketManager.SetRawAddresses(GetAddress(_shippingAddress), model.IsShippingAddress ? null : GetAddress(_billingAddress));
                    }

                    return SetCheckoutStep(2, trackUrl);
                }
                else
                {
                    // Shipping was saved but billing differs. ModelState is cleared so values and
                    // errors bound from the shipping post are not shown again in the billing form
                    // that follows.
                    ModelState.Clear();

                    return EditAddress(false);
                }
            }

            // Invalid input is shown again with its lists and defaults rebuilt.
            Initialize(model);

            return PartialView(model);
        }

        /// <summary>
        /// Address this instance.
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [NoCache]
        [Authorize]
        public ActionResult Address(Guid shippingAddressId, Guid billingAddressId, bool shipping)
        {
            // This GET edits an existing saved address; the id that is loaded depends on the
            // shipping flag.
            return EditAddress(shippingAddressId, billingAddressId, shipping);
        }

        /// <summary>
        /// Shippings this instance.
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [NoCache]
        public ActionResult Shipping()
        {
            var model = new ShippingViewModel();

            // The rates are fetched fresh from the basket manager each time the step is shown.
            Initialize(model);

            return PartialView(model);
        }

        /// <summary>
        /// Shippings the specified model.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns></returns>
        [HttpPost]
        public ActionResult Shipping(ShippingViewModel model)
        {
            if (ModelState.IsValid)
            {
                // Virtual order subsets are left out because they take no shipping. The rest map
                // subset id to the chosen rate code, and a duplicate subset id would make
                // ToDictionary throw.
                _basketManager.SetShippingRates(model.ShippingRateSelections.Where(srs => !srs.OrderSubset.IsVirtual).ToDictionary(srs => srs.OrderSubset.OrderSubSetId, srs => srs.OrderSubset.ShippingRateCode));

                return SetCheckoutStep(3, GetVirtualPageUrl(ShippingSelectedVirtualPageOn));
            }

            Initialize(model);

            return PartialView(model);
        }

        /// <summary>
        /// Addresses this instance.
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [NoCache]
        public ActionResult ShippingRecap()
        {
            // One recap per order subset, ordered by id. The carrier falls back from name to code,
            // and the price includes tax when DisplayTax is set.
            var shippingRates = _basketManager.GetShippingRates();

            // The logo is taken from the rate whose subset key and code match case-insensitively,
            // or null when none does. Its text falls back from LogoDescription to
            // ShippingRateDescription to ShippingRateCode.
            var model = new ShippingRecapViewModel
            {
                ShippingRateRecaps = _basketManager.Basket.OrderSubsets.OrderBy(os => os.OrderSubsetId)
                    .Select(os => new ShippingRateRecapViewModel
                    {
                        Code = os.ShippingRateCode,
                        OrderSubset = GetModel(os),
                        Description = os.ShippingRateDescription,
                        Carrier = (string.IsNullOrEmpty(os.CarrierName)) ? os.CarrierCode : os.CarrierName,
                        Price = _userContextManager.DisplayTax ? os.ShippingRateValueIncludingDiscountAndTaxes : os.ShippingRateValueIncludingDiscount,
                        Logo = shippingRates.Where(kvp => kvp.Key == os.OrderSubsetId).SelectMany(kvp => kvp.Value).Where(srv => string.Equals(srv.ShippingRateCode, os.ShippingRateCode, StringComparison.OrdinalIgnoreCase)).Select(srv => new ImageViewModel(srv.LogoUrl, srv.LogoTitle, string.IsNullOrEmpty(srv.LogoDescription) ? (string.IsNullOrEmpty(os.ShippingRateDescription) ? os.ShippingRateCode : os.ShippingRateDescription) : srv.LogoDescription)).FirstOrDefault()
                    }).ToList()
            };

            return PartialView(model);
        }

        #endregion

        #region Shared methods

        /// <summary>
        /// Edits the address.
        /// </summary>
        /// <param name="shipping">if set to <c>true</c> [shipping].</param>
        /// <returns></returns>
        private ActionResult EditAddress(bool shipping)
        {
            // Signed-in users always get a blank form, since saved addresses are edited through
            // the Guid overload.
            AddressViewModel model;

            if (_userContextManager.IsAuthenticated)
            {
                // EditAddress(false) is only called from Address POST after a shipping address was
                // saved. The billing form therefore reports the shipping-address-created page.
                model = new AddressViewModel
                {
                    IsShippingAddress = shipping,
                    BillingAddressIsTheSame = true,
                    TrackUrl = shipping ? string.Empty : GetVirtualPageUrl(ShippingAddressCreatedVirtualPageOn),
                    TrackBackUrl = GetVirtualPageUrl(shipping ? CancelNewShippingAddressVirtualPageOn : CancelNewBillingAddressVirtualPageOn)
                };
            }
            else if (shipping)
            {
                // Guests edit the session model itself, so the tracking URLs set here stay stored
                // in session.
                model = _shippingAddress;
                model.TrackBackUrl = GetVirtualPageUrl(CancelNewExpressOrderVirtualPageOn);
            }
            else
            {
                model = _billingAddress;
                // The billing form carries the guest shipping address so it can be shown
                // alongside.
                model.ShippingAddress = _shippingAddress;
                model.TrackUrl = GetVirtualPageUrl(ExpressOrderShippingAddressCreatedVirtualPageOn);
                model.TrackBackUrl = GetVirtualPageUrl(CancelExpressOrderNewBillingAddressVirtualPageOn);
            }

            return EditAddress(model);
        }

        /// <summary>
        /// Edits the address.
        /// </summary>
        /// <param name="shippingAddressId">The shipping address id.</param>
        /// <param name="billingAddressId">The billing address id.</param>
        /// <param name="shipping">if set to <c>true</c> shipping.</param>
        /// <returns></returns>
        private ActionResult EditAddress(Guid shippingAddressId, Guid billingAddressId, bool shipping)
        {
            // Missing ids give an empty model through GetModel(null), which then appears as a
            // blank edit form.
            var address = GetAddress(shipping ? shippingAddressId : billingAddressId);
            var model = GetModel(address);

            model.EditMode = true;
            model.IsShippingAddress = shipping;

            // The selection ids are stored so that Address POST and the list can restore them.
            _billingAddressId = billingAddressId;
            _shippingAddressId = shippingAddressId;

            return EditAddress(model);
        }

        /// <summary>
        /// Addresses the specified model.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns></returns>
        private ActionResult EditAddress(AddressViewModel model)
        {
            // Every address form goes through Initialize and one shared view, whichever action
            // produced it.
            Initialize(model);
            return PartialView("~/Views/Checkout/Address.cshtml", model);
        }

        private void UpdateAddress(AddressViewModel model)
        {
            // The address is looked up by the posted AddressId in the signed-in user's profile;
            // UpdateAddress then receives null if no saved address has that id.
            var address = GetAddress(model.AddressId);
            UpdateAddress(address, model);
        }

        private void UpdateAddress(Address address, AddressViewModel model)
        {
            // Value on AddressId and CountryId requires both to be set. Gender is kept in
            // AdditionalData under "gender", which is the key GetModel reads back.
            address.AddressId = model.AddressId.Value;
            address.City = model.City;
            address.Company = model.Company;
            address.CountryId = model.CountryId.Value;
            address.DigiCode = model.DigiCode;
            address.Email = model.Email;
            address.FaxNumber = model.FaxNumber;
            address.FirstName = model.FirstName;
            address.Floor = model.Floor;
            address.LastName = model.LastName;
            address.Line1 = model.Line1;
            address.Line2 = model.Line2;
            address.Line3 = model.Line3;
            address.MiddleName = model.MiddleName;
            address.MobileNumber = model.MobileNumber;
            address.Name = model.Name;
            address.PhoneNumber = model.PhoneNumber;
            address.RegionId = model.RegionId;
            address.ZipCode = model.ZipCode;
            address.AdditionalData.Update("gender", model.GenderId);
        }

        private void CreateAddress(AddressViewModel model)
        {
            var address = new Address();

            // The new id is set on the view model first, so UpdateAddress copies it onto the
            // address and the caller can read it afterwards.
            model.AddressId = Guid.NewGuid();

            UpdateAddress(address, model);

            // The address is only added to the in-memory profile; SaveAddress persists it with
            // Profile.Save.
            _userContextManager.User.Profile.Addresses.Add(address);
        }

        private void SaveAddress(AddressViewModel model)
        {
            // Signed-in users persist to their profile and keep only ids in session. Guests keep
            // whole view models in session.
            if (_userContextManager.IsAuthenticated)
            {
                if (model.AddressId.HasValue)
                {
                    UpdateAddress(model);
                }
                else
                {
                    CreateAddress(model);
                }

                _userContextManager.User.Profile.Save();

                // The saved id goes into the session slot for the address's role. The shipping
                // flag decides which slot, so a shipping save never changes the billing id.
                if (model.IsShippingAddress)
                {
                    _shippingAddressId = model.AddressId.Value;
                }
                else
                {
                    _billingAddressId = model.AddressId.Value;
                }
            }
            else
            {
                // Guest addresses have no saved record to supply display names, so the country and
                // region names are looked up now.
                model.CountryName = GetCountryName(model.CountryId);
                model.RegionName = GetRegionName(model.CountryId, model.RegionId);

                if (model.IsShippingAddress)
                {
                    _shippingAddress = model;
                }
                else
                {
                    _billingAddress = model;
                }

                // The guest id is assigned after storing, on the same model object, so the stored
                // model ends the request with an id.
                model.AddressId = Guid.NewGuid();
            }
        }

        /// <summary>
        /// Addresses the specified shipping address id.
        /// </summary>
        /// <param name="shippingAddressId">The shipping address id.</param>
        /// <param name="billingAddressId">The billing address id.</param>
        /// <returns></returns>
        private ActionResult Addresses(Guid? shippingAddressId, Guid? billingAddressId)
        {
            // TrackUrl is empty unless Address POST just set NewAddressPageTrack on this instance.
            var model = new AddressesViewModel
            {
                BillingAddressId = billingAddressId,
                ShippingAddressId = shippingAddressId,
                TrackBackUrl = GetVirtualPageUrl(CancelAddressesSelectionVirtualPageOn),
                TrackUrl = string.IsNullOrEmpty(NewAddressPageTrack) ? string.Empty : NewAddressPageTrack
            };

            Initialize(model);

            return PartialView("~/Views/Checkout/Addresses.cshtml", model);
        }

        private string GetCountryName(int? countryId)
        {
            // Uses the same name fallback as the country list: Name, then ISO3 code, then ISO2
            // code. Returns null for a country that is not available in the store.
            return _userContextManager.StoreContext.AvailableCountries.Where(ac => ac.CountryId == countryId).Select(ac => string.IsNullOrEmpty(ac.Name) ? (string.IsNullOrEmpty(ac.ISO3Code) ? ac.ISO2Code : ac.ISO3Code) : ac.Name).FirstOrDefault();
        }

		private string GetRegionName(int? countryId, Guid? regionId)
		{
			// With no country or no region, there is nothing to look up.
			if (!countryId.HasValue || !regionId.HasValue)
			{
				return null;
			}

			// A region's name falls back to its code; a region not in the country's list gives
			// null.
			return _storeContextManager.GetRegions(countryId.Value, _userContextManager.CultureId).Where(r => r.RegionId == regionId).Select(r => string.IsNullOrEmpty(r.Name) ? r.Code : r.Name).FirstOrDefault();
		}

        #endregion

        #region Private methods

        private Address GetAddress(Guid? addressId)
        {
            // A null id or an unknown id gives null; the lifted Guid comparison never matches a
            // null id.
            return _userContextManager.User.Profile.Addresses.FirstOrDefault(a => a.AddressId == addressId);
        }

        private void Initialize(AddressesViewModel model)
        {
            // Every saved address becomes an option labelled by its Name, with its id as the
            // value.
            model.AvailableAddresses = _userContextManager.User.Profile.Addresses.Select(a => new SelectListItem { Value = a.AddressId.ToString(), Text = a.Name }).ToList();
        }

        private void Initialize(AddressViewModel model)
        {
            // The form's country falls back to the visitor's location. The region is kept only if
            // it belongs to that country's regions; otherwise it takes the location region when
            // the country is the location country, or else null.
            var targetCountryId = (model.CountryId == null) ? _userContextManager.Location.CountryId : model.CountryId.Value;
            var matchingRegion = model.RegionId.HasValue && _storeContextManager.GetRegions(targetCountryId, _userContextManager.CultureId).Any(r => r.RegionId == model.RegionId.Value);

            // Example: the location is country 5, region R. A model with no country and no region
            // shows country 5 with region R. A model that picks country 7 but holds a region of
            // country 5 ends with a null region.
            model.RegionId = matchingRegion ? model.RegionId : targetCountryId != _userContextManager.Location.CountryId ? null : _userContextManager.Location.RegionId;
            // A name is required only for signed-in users, whose saved-address lists are labelled
            // by Name. An email is required only on a guest's shipping form.
            model.RequiresName = _userContextManager.IsAuthenticated;
            model.RequiresEmail = model.IsShippingAddress && !_userContextManager.IsAuthenticated;

            //Prepare the countries available
            model.AvailableCountries = _userContextManager.StoreContext.AvailableCountries.Select(ac => new SelectListItem
            {
                Value = ac.CountryId.ToString(),
                Selected = ac.CountryId == targetCountryId,
                Text = string.IsNullOrEmpty(ac.Name) ? (string.IsNullOrEmpty(ac.ISO3Code) ? ac.ISO2Code : ac.ISO3Code) : ac.Name
            }).OrderBy(si => si.Text).ToList();

            var availableGenders = Genders.All.Select(g => new SelectListItem { Text = g.Name, Value = g.Id.ToString() }).ToList();
            // The blank first option allows no gender to be chosen.
            availableGenders.Insert(0, new SelectListItem());
            model.AvailableGenders = availableGenders;

            if (_userContextManager.IsAuthenticated)
            {
                // Names come from the membership profile only when every name field and the gender
                // are empty, so a partly filled form is not overwritten.
                if (model.GenderId == null && string.IsNullOrEmpty(model.LastName) && string.IsNullOrEmpty(model.FirstName) && string.IsNullOrEmpty(model.MiddleName))
                {
                    var user = (WebStoreMembershipUser)Membership.GetUser();

                    model.LastName = user.Profile.LastName;
                    model.FirstName = user.Profile.FirstName;
                    model.MiddleName = user.Profile.MiddleName;
                    model.GenderId = ((YosemiteProfile)user.Profile).GenderId;
                }
            }

            // A billing form outside edit mode shows the shipping address beside it: the saved one
            // selected in session for signed-in users, or the session model for guests.
            if (!model.EditMode && !model.IsShippingAddress)
            {
                if (_userContextManager.IsAuthenticated)
                {
                    var address = GetAddress(_shippingAddressId);
                    model.ShippingAddress = GetModel(address);
                }
                else
                {
                    model.ShippingAddress = _shippingAddress;
                }
            }
        }

        private void Initialize(PaymentsViewModel model)
        {
            // The hash is computed only when missing, so a posted hash survives an invalid
            // re-post.
            if (string.IsNullOrEmpty(model.BasketHash))
            {
                model.BasketHash = _basketManager.GetBasketHash();
            }

            // Each configured payment element adds its Controller value as a mode.
            model.PaymentModes = _yosemiteConfiguration.Payments.Cast<PaymentModeElement>().Select(pme => pme.Controller).ToList();
            model.TrackBackUrl = GetVirtualPageUrl(CancelPaymentVirtualPageOn);
            model.DisplayTax = _userContextManager.DisplayTax;
            model.Total = _basketManager.Basket.OrderTotalIncludingDiscount;
            model.TotalTaxIncluded = _basketManager.Basket.OrderTotalIncludingTotalDiscountAndTaxes;
            // Example: line-item taxes of 8 and shipping taxes of 2 give Taxes of 10.
            model.Taxes = _basketManager.Basket.LineItemsTaxesConsideringUnitDiscount + _basketManager.Basket.ShippingTaxesConsideringShippingDiscount;

            // With exactly one mode configured, it is preselected.
            if (model.PaymentModes.Count() == 1)
            {
                model.PaymentMode = model.PaymentModes.First();
            }
        }

        private void Initialize(ShippingViewModel model)
        {
            var shippingRates = _basketManager.GetShippingRates();

            model.TrackBackUrl = GetVirtualPageUrl(CancelShippingVirtualPageOn);
            // One selection per order subset, ordered by id. Rates are those whose key matches the
            // subset, sorted by tax-included price ascending even when the shown price excludes
            // tax.
            model.ShippingRateSelections = _basketManager.Basket.OrderSubsets.OrderBy(os => os.OrderSubsetId)
                .Select(os => new ShippingViewModel.ShippingRateSelection
                {
                    OrderSubset = GetModel(os),
                    AvailableShippingRates = shippingRates.Where(kvp => kvp.Key == os.OrderSubsetId).SelectMany(kvp => kvp.Value).OrderBy(srv => srv.PriceTaxIncluded)
                        .Select(srv => new ShippingRateViewModel
                        {
                            Code = srv.ShippingRateCode,
                            Description = srv.ShippingRateDescription,
                            Price = _userContextManager.DisplayTax ? srv.PriceTaxIncluded : srv.Price,
                            Carrier = srv.CarrierName,
                            Logo = new ImageViewModel(srv.LogoUrl, srv.LogoTitle, string.IsNullOrEmpty(srv.LogoAlternateText) ? srv.ShippingRateDescription : srv.LogoAlternateText)
                        }).ToList()
                }).ToList();
        }

        private AddressViewModel GetModel(Guid addressId)
        {
            // An unknown id gives an empty model, because GetModel(Address) skips copying when it
            // receives null.
            var address = GetAddress(addressId);

            return GetModel(address);
        }

        private AddressViewModel GetModel(Address address)
        {
            var model = new AddressViewModel();

            // A null address leaves every field at its default, AddressId included.
            if (address != null)
            {
                model.AddressId = address.AddressId;
                model.City = address.City;
                model.Company = address.Company;
                model.CountryId = address.CountryId;
                model.DigiCode = address.DigiCode;
                model.Email = address.Email;
                model.FaxNumber = address.FaxNumber;
                model.FirstName = address.FirstName;
                model.Floor = address.Floor;
                model.GenderId = address.AdditionalData.Get<byte?>("gender");
                model.LastName = address.LastName;
                model.Line1 = address.Line1;
                model.Line2 = address.Line2;
                model.Line3 = address.Line3;
                model.MiddleName = address.MiddleName;
                model.MobileNumber = address.MobileNumber;
                model.Name = address.Name;
                model.PhoneNumber = address.PhoneNumber;
                model.RegionId = address.RegionId;
                model.ZipCode = address.ZipCode;
                // Saved addresses supply their own country and region names; guest models get
                // theirs in SaveAddress.
                model.CountryName = address.CountryName;
                model.RegionName = address.RegionName;
            }

            return model;
        }

        private OrderSubsetViewModel GetModel(OrderSubset orderSubset)
        {
            // LineItems is a deferred query, evaluated only when the view enumerates it.
            return new OrderSubsetViewModel
            {
                IsVirtual = orderSubset.IsVirtual,
                OrderSubSetId = orderSubset.OrderSubsetId,
                ShippingRateCode = orderSubset.ShippingRateCode,
                Subtotal = _userContextManager.DisplayTax ? orderSubset.OrderSubsetTotalIncludingDiscountAndTaxes : orderSubset.OrderSubsetTotalIncludingDiscount,
                LineItems = orderSubset.LineItems.Select(li => new LineItemViewModel
                {
                    SKU = li.SKU,
                    Quantity = li.Quantity,
                    CatalogCode = li.CatalogCode,
                    Name = string.IsNullOrEmpty(li.ProductName) ? li.SKU : li.ProductName,
                    SubTotal = _userContextManager.DisplayTax ? li.TotalIncludingDiscountAndTaxesConsideringUnitDiscount : li.TotalIncludingDiscount,
                    Price = _userContextManager.DisplayTax ? li.UnitPriceIncludingUnitDiscountAndUnitTaxesConsideringUnitDiscount : li.UnitPriceIncludingUnitDiscount,
                    Image = li.ProductDetails
                        .Where(pd => _yosemiteConfiguration.ProductImageAttributeCode.Equals(pd.Code, StringComparison.OrdinalIgnoreCase))
                        .SelectMany(pd => pd.Files)
                        .Select(fd => new ImageViewModel(fd, string.IsNullOrEmpty(fd.AlternateText) ? (string.IsNullOrEmpty(li.ProductName) ? li.SKU : li.ProductName) : fd.AlternateText))
                        .FirstOrDefault()
                })
            };
        }

        /// <summary>
        /// Builds the store-side address type used for guest orders, not the customer type used for
        /// profiles. No id is copied, and CountryId must be set.
        /// </summary>
        private Melreza.WebStore.Services.Contract.Data.Store.Address GetAddress(AddressViewModel model)
        {
            return new Melreza.WebStore.Services.Contract.Data.Store.Address
            {
                City = model.City,
                Company = model.Company,
                CountryId = model.CountryId.Value,
                DigiCode = model.DigiCode,
                Email = model.Email,
                FaxNumber = model.FaxNumber,
                FirstName = model.FirstName,
                Floor = model.Floor,
                LastName = model.LastName,
                Line1 = model.Line1,
                Line2 = model.Line2,
                Line3 = model.Line3,
                MiddleName = model.MiddleName,
                MobileNumber = model.MobileNumber,
                Name = model.Name,
                PhoneNumber = model.PhoneNumber,
                RegionId = model.RegionId,
                ZipCode = model.ZipCode
            };
        }

        private ActionResult SetCheckoutStep(int step, string trackUrl)
        {
            // If the basket is gone, the browser is sent to the basket page through a script
            // redirect instead of moving a step.
            if (_basketManager.Basket == null)
            {
                return JavascriptRedirect("Index", "Basket");
            }

            // Finds the element marked data-model="Yosemite.Checkout" and calls step(n) on the
            // Knockout model bound to it.
            var js = string.Format("ko.dataFor($('[data-model=\"Yosemite.Checkout\"]').get(0)).step({0});", step);
            // Example: step 2 with a tracking URL gives the step call followed by
            // Yosemite.tracker.trackPage with that URL. An empty URL gives the step call alone.
            var actionJs = string.IsNullOrEmpty(trackUrl) ? js : string.Format("{0}{1}", js, string.Format("Yosemite.tracker.trackPage('{0}');", trackUrl));

            return JavascriptWithNotifications(actionJs);
        }

        private string GetVirtualPageUrl(string on)
        {
            // The first configured virtual page whose On value equals the name, ignoring case,
            // wins.
            var page = _yosemiteConfiguration.Analytics.VirtualPages.Cast<PageElement>().FirstOrDefault(vp => string.Equals(vp.On, on, StringComparison.OrdinalIgnoreCase));

            return page != null ? page.Url : string.Empty;
        }

        #endregion
    }
}
