/*
 * Handles the store's account area on ASP.NET MVC with the Membership and FormsAuthentication
 * APIs: sign-in, account creation, password recovery, profile and secret-question edits, saved
 * addresses and order history. Most POST actions are posted by script. On invalid input they
 * re-render the partial form. On success they return script that redirects, tracks an analytics
 * virtual page, or shows queued notifications. Every sign-in and sign-out goes through SignIn and
 * SignOut, so the basket follows the user between anonymous and named sessions. Password recovery
 * spans requests: ForgotPassword POST stores the reset password in the user context, and
 * NewPassword POST reads it back as the old password.
 */
using Melreza.WebStore.Client;
using Melreza.WebStore.Client.Web.Security;
using Melreza.WebStore.Services.Contract.Data.Customer;
using Melreza.WebStore.Services.Contract.Data.Store;
using Melreza.WebStore.Services.Contract.Exceptions;
using Melreza.WebStore.Yosemite.Web.Models.Account;
using Melreza.WebStore.Yosemite.Web.Models.Shared;
using Melreza.WebStore.Yosemite.Web.Resources.Controllers;
using Melreza.WebStore.Yosemite.Web.Resources.Views.Shared;
using Melreza.WebStore.Yosemite.Web.Runtime.Configuration;
using Melreza.WebStore.Yosemite.Web.Runtime.Extensions;
using Melreza.WebStore.Yosemite.Web.Runtime.Managers;
using Melreza.WebStore.Yosemite.Web.Runtime.Notifier;
using Melreza.WebStore.Yosemite.Web.Runtime.Profile;
using Melreza.WebStore.Yosemite.Web.Runtime.UserContext;
using Melreza.WebStore.Yosemite.Web.Runtime.Web.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using System.Web.Security;
using Melreza.WebStore.Services.Contract.Parameters.Store;
using System.Net.Mail;
using Address = Melreza.WebStore.Services.Contract.Data.Customer.Address;

namespace Melreza.WebStore.Yosemite.Web.Controllers.Account
{
	/// <summary>
	/// Account controller.
	/// </summary>
	public class AccountController : OrderHeaderControllerBase
	{
		#region constructor
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="yosemiteConfiguration"><see cref="YosemiteConfiguration"/></param>
		/// <param name="userContextManager"><see cref="IUserContextManager"/></param>
		/// <param name="notifier"><see cref="INotifier"/></param>
		/// <param name="userContext"><see cref="IUserContext"/></param>
		/// <param name="orderManager"><see cref="IOrderManager"/></param>
		/// <param name="catalogManager"><see cref="ICatalogManager"/></param>
		/// <param name="newsletterManager"><see cref="INewsletterManager"/></param>
		/// <param name="basketManager"><see cref="IBasketManager"/></param>
		/// <param name="storeServiceClient"><see cref="IStoreServiceClient"/></param>
		public AccountController(
			YosemiteConfiguration yosemiteConfiguration,
			IUserContextManager userContextManager,
			INotifier notifier,
			IUserContext userContext,
			IOrderManager orderManager,
			ICatalogManager catalogManager,
			INewsletterManager newsletterManager,
			IBasketManager basketManager,
			IStoreServiceClient storeServiceClient)
			: base(userContextManager, notifier, yosemiteConfiguration, catalogManager)
		{
			// Keeps its own references to every dependency, including those also handed to the
			// base constructor, because the actions below call them directly.
			_notifier = notifier;
			_userContext = userContext;
			_orderManager = orderManager;
			_basketManager = basketManager;
			_catalogManager = catalogManager;
			_newsletterManager = newsletterManager;
			_userContextManager = userContextManager;
			_storeServiceClient = storeServiceClient;
			_yosemiteConfiguration = yosemiteConfiguration;
		}
		#endregion

		#region properties

		/// <summary>
		/// Gets or sets the temporary password stored in the user context.
		/// </summary>
		private string TemporaryPassword
		{
			get
			{
				// Returns an empty string when nothing has been stored yet, for instance when
				// NewPassword is posted without a prior successful ForgotPassword in the same user
				// context.
				return _userContext.Get<string>(TemporaryPasswordUserContextKey, () => string.Empty);
			}
			set
			{
				// Written only by ForgotPassword POST, with the value returned by ResetPassword;
				// it stays in the user context until overwritten.
				_userContext.Set<string>(TemporaryPasswordUserContextKey, value);
			}
		}
		#endregion

		#region methods

		#region public methods

		/// <summary>
		/// Renders the account page.
		/// </summary>
		/// <param name="returnUrl">The return URL, if any.</param>
		/// <returns>The account page.</returns>
		[HttpGet]
		public ActionResult Index(string returnUrl)
		{
			// HasOrder short-circuits: the last order is looked up only for authenticated users,
			// so anonymous visitors never trigger an order query.
			var model = new IndexViewModel
			{
				ReturnUrl = returnUrl,
				HasOrder = User.Identity.IsAuthenticated && _orderManager.GetLastOrder() != null
			};
			return View(model);
		}

		/// <summary>
		/// Renders the basket of the current user.
		/// </summary>
		/// <param name="editable">Indicates whether the basket should be editable.</param>
		/// <param name="promoCode">The PromoCode to apply, if any.</param>
		/// <param name="orderNumber">The order number to display.</param>
		/// <param name="onlyMobile">Indicates whether it displays only mobile tickets.</param>
		/// <returns>The basket partial view.</returns>
		[NoCache]
		public ActionResult GetBasket(bool editable, string promoCode, int orderNumber, bool? onlyMobile)
		{
			// The order is looked up by number alone and rendered with the shared basket partial
			// under Views/Basket rather than a view of this controller.
			var order = _orderManager.GetOrder(orderNumber);
			var model = GetModel(order, editable, promoCode, onlyMobile);
			return PartialView("~/Views/Basket/Basket.cshtml", model);
		}

		/// <summary>
		/// Adds an address to the user
		/// </summary>
		/// <param name="model">Model of the address</param>
		/// <returns>The complete <see cref="AddressViewModel"/></returns>
		[HttpPost, AjaxOnly, Authorize]
		public ActionResult Address(AddressViewModel model)
		{
			// Valid posts save and redirect; invalid ones rebuild the drop-down lists and
			// redisplay the form with its errors.
			if (ModelState.IsValid)
			{
				if (!model.AddressId.HasValue)
				{
					// A missing id means a new address: the fresh Guid cannot match a stored
					// address, so RegisterAddress appends it instead of updating one.
					model.AddressId = Guid.NewGuid();
				}
				RegisterAddress(_userContextManager.User, model);
				// The address change is persisted by passing the same user object the address was
				// written to into Membership.UpdateUser.
				Membership.UpdateUser(_userContextManager.User);
				return JavascriptRedirect("Index", "Account");
			}

			model.AvailableGenders = GetAvailableGenders();
			model.AvailableCountries = GetAvailableCountries();
			return PartialView(model);
		}

		/// <summary>
		/// Edits an adress.
		/// </summary>
		/// <param name="id">The id of the address to edit</param>
		/// <param name="choice">The type of operation desired (Delete/Edit)</param>
		/// <returns>The edit page of the address</returns>
		[Authorize]
		public ActionResult Address(Guid? id, string choice)
		{
			// Any choice other than "delete" (case-insensitive), including null or empty, opens
			// the edit form; e.g. choice=Delete deletes, while choice=edit or no choice edits.
			if (!"delete".Equals(choice, StringComparison.OrdinalIgnoreCase))
			{
				return EditAddress(id);
			}
			return DeleteAddress(id);
		}

		/// <summary>
		/// Authenticate a user
		/// </summary>
		/// <param name="returnUrl">The return urL</param>
		/// <returns>The partial view</returns>
		[ChildActionOnly]
		public ActionResult Authentication(string returnUrl)
		{
			// Child action only: embedded in other views to render the login form, carrying the
			// return URL into the form.
			var model = new AuthenticationViewModel { ReturnUrl = returnUrl };
			return PartialView(model);
		}

		/// <summary>
		/// Authenticates the specified user.
		/// </summary>
		/// <param name="model">The model containing the user authentication informations.</param>
		/// <returns>An empty JSON string if the authentication fails, otherwise a JSON string with <see cref="AuthenticationResult"/>.</returns>
		[HttpPost]
		public ActionResult Authentication(AuthenticationViewModel model)
		{
			if (ModelState.IsValid)
			{
				// Accounts are found by e-mail; an unknown e-mail gets the same
				// invalid-credentials message as a wrong password, so the two cases look alike to
				// the user.
				var userName = Membership.GetUserNameByEmail(model.Email);
				if (string.IsNullOrEmpty(userName))
				{
					ModelState.AddModelError("InvalidCredentials", Yosemite.Web.Resources.Controllers.AccountController.InvalidCredentialsErrorMessage);
				}
				else
				{
					var user = Membership.GetUser(userName) as WebStoreMembershipUser;
					// Lockout is checked before ValidateUser, so a locked account reports the
					// lockout message instead of a password error.
					if (user.IsLockedOut)
					{
						ModelState.AddModelError("LockedOut", Yosemite.Web.Resources.Controllers.AccountController.LockedOutErrorMessage);
					}
					else
					{
						if (!Membership.ValidateUser(user.UserName, model.Password))
						{
							ModelState.AddModelError("InvalidCredentials", Yosemite.Web.Resources.Controllers.AccountController.InvalidCredentialsErrorMessage);
						}
						else
						{
							// Sign-in happens only after the password is validated; SignIn also
							// moves the current anonymous basket to this user.
							SignIn(user, model.RememberMe);
							// Finds the configured analytics virtual page whose On matches
							// "Login", ignoring case; null when none is configured.
							var loginPageElement = _yosemiteConfiguration.Analytics.VirtualPages.Cast<PageElement>().FirstOrDefault(vp => vp.On.Equals(LoginVirtualPageOn, StringComparison.OrdinalIgnoreCase));
							// Only local return URLs are followed; a missing or external one sends
							// the user to the account index.
							if (Url.IsLocalUrl(model.ReturnUrl))
							{
								// A plain redirect is used unless the return URL equals the URL
								// generated for Checkout/Index and a login virtual page exists; in
								// that case the page URL is tracked first, then the redirect
								// follows.
								if (!string.Equals(model.ReturnUrl, Url.Action("Index", "Checkout"), StringComparison.OrdinalIgnoreCase) || loginPageElement == null)
								{
									return JavascriptRedirect(model.ReturnUrl);
								}
								return JavascriptTrackAndRedirect(loginPageElement.Url, model.ReturnUrl);
							}
							return JavascriptRedirect("Index", "Account");
						}
					}
				}
			}
			// Falling through here re-renders the form with any model errors added above.
			return PartialView(model);
		}

		/// <summary>
		/// Renders the addresses of the current user.
		/// </summary>
		/// <returns>The addresses partial view.</returns>
		[ChildActionOnly, Authorize]
		public ActionResult Addresses()
		{
			// Builds a selectable list of saved addresses, valued by AddressId and labelled Name -
			// Line1 - ZipCode - City, e.g. "Home - 1 Main St - 75001 - Paris".
			var model = new AddressesViewModel
			{
				Addresses = _userContextManager.User.Profile.Addresses.Select(a => new SelectListItem
				{
					Value = a.AddressId.ToString(),
					Text = string.Format("{0} - {1} - {2} - {3}", a.Name, a.Line1, a.ZipCode, a.City)
				}
				).ToList()
			};
			return PartialView(model);
		}

		/// <summary>
		/// Renders the form to request a password reset.
		/// </summary>
		/// <returns>The form partial view.</returns>
		[HttpGet]
		public ActionResult ForgotPasswordEmail()
		{
			return PartialView();
		}

		/// <summary>
		/// Resets password by sending an access link per email
		/// </summary>
		/// <param name="model">Model containing the email and any return url</param>
		/// <returns>An empty JSON string if the reset failed, otherwise a JSON string with <see cref="AuthenticationResult"/>.</returns>
		[HttpPost]
		public ActionResult ForgotPasswordEmail(ForgotPasswordEmailViewModel model)
		{
			if (ModelState.IsValid)
			{
				// Uses the same lookup chain as sign-in: an unknown e-mail or a locked account
				// keeps the user on the form with an error.
				var userName = Membership.GetUserNameByEmail(model.Email);
				if (string.IsNullOrEmpty(userName))
				{
					ModelState.AddModelError("EmailInvalid", Yosemite.Web.Resources.Controllers.AccountController.EmailInvalidErrorMessage);
				}
				else
				{
					var user = Membership.GetUser(userName);
					if (user.IsLockedOut)
					{
						ModelState.AddModelError("EmailInvalid", Yosemite.Web.Resources.Controllers.AccountController.LockedOutErrorMessage);
					}
					else
					{
						// Nothing is reset yet; the script redirects to ForgotPassword GET with
						// the e-mail and the referring page's path as returnUrl, which is empty
						// when there is no referrer.
						return JavascriptRedirect("ForgotPassword", "Account", new { email = model.Email, returnUrl = Request.UrlReferrer == null ? string.Empty : Request.UrlReferrer.AbsolutePath });
					}
				}
			}
			return PartialView(model);
		}


		/// <summary>
		/// Changes the fogotten password of a user.
		/// </summary>
		/// <param name="email">The email of the user.</param>
		/// <param name="returnUrl">The return URL to propagate in the next request, if any.</param>
		/// <returns><see cref="ActionResult"/>.</returns>
		[NoCache, HttpGet]
		public ActionResult ForgotPassword(string email, string returnUrl)
		{
			// Both the e-mail and the user name resolved from it must be non-empty; otherwise, or
			// when the user is missing or locked out, the visitor is sent back to the account
			// index.
			var userName = Membership.GetUserNameByEmail(email);
			if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(userName))
			{
				return RedirectToAction("Index", "Account");
			}
			var user = Membership.GetUser(userName);
			if (user == null || user.IsLockedOut)
			{
				return RedirectToAction("Index", "Account");
			}
			// The form shows the account's stored password question so the user can answer it.
			var model = new ForgotPasswordViewModel
			{
				Email = email,
				ReturnUrl = returnUrl,
				PasswordQuestion = user.PasswordQuestion
			};
			return View(model);
		}

		/// <summary>
		/// Change the fogotten password of the specified user.
		/// </summary>
		/// <param name="model">The reset password model.</param>
		/// <returns>An empty JSON string if the change failed, otherwise a JSON string with <see cref="AuthenticationResult"/>.</returns>
		[HttpPost]
		public ActionResult ForgotPassword(ForgotPasswordViewModel model)
		{
			if (ModelState.IsValid)
			{
				MembershipUser user = null;
				var userName = Membership.GetUserNameByEmail(model.Email);
				// Short-circuits: when no user name is found, GetUser is never called and user
				// stays null. Otherwise ResetPassword receives the answer, and its result is
				// stored in TemporaryPassword within the same expression; an empty result counts
				// as a wrong answer.
				if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(TemporaryPassword = (user = Membership.GetUser(userName)).ResetPassword(model.PasswordAnswer)))
				{
					// Refills the question from the account so the redisplayed form still shows
					// it.
					if (user != null)
					{
						model.PasswordQuestion = user.PasswordQuestion;
					}
					ModelState.AddModelError("PasswordAnswerInvalid", Yosemite.Web.Resources.Controllers.AccountController.PasswordAnswerInvalid);
				}
				else
				{
					// On success the new-password form is returned directly, carrying the user's
					// provider key; the stored TemporaryPassword is what NewPassword POST passes
					// as the old password. The constant doubles as the view name here.
					return PartialView(NewPasswordEmailTemplateKey, new NewPasswordViewModel { ProviderUserKey = (Guid)user.ProviderUserKey, Email = model.Email, ReturnUrl = model.ReturnUrl });
				}
			}
			return PartialView(model);
		}

		/// <summary>
		/// Edit password page
		/// </summary>
		/// <returns>The view result</returns>
		[Authorize, HttpGet]
		public ActionResult Edit()
		{
			return View();
		}

		/// <summary>
		/// Logs out the current user.
		/// </summary>
		/// <returns>The reidrect to Home.Index</returns>
		[HttpGet, Authorize]
		public ActionResult LogOut(string returnUrl)
		{
			// SignOut runs before the redirect so the basket is handed back to an anonymous
			// session; only local return URLs are honoured.
			SignOut();
			if (!Url.IsLocalUrl(returnUrl))
			{
				return RedirectToAction("Index", "Home");
			}
			return Redirect(returnUrl);
		}

		/// <summary>
		/// Renders the form to create a new account.
		/// </summary>
		/// <param name="checkoutMode">Indicates whether the view is to be rendered in the checkout page.</param>
		/// <param name="trackBackUrl">The track back URL, if any.</param>
		/// <param name="returnUrl">The return URL, if any.</param>
		/// <returns>The new account partial view.</returns>
		[ChildActionOnly]
		public ActionResult NewAccount(bool checkoutMode, string trackBackUrl, string returnUrl)
		{
			// The gender and question lists each start with a blank entry; see GetAvailableGenders
			// and GetAvailablePasswordQuestions.
			var model = new NewAccountViewModel
			{
				ReturnUrl = returnUrl,
				CheckoutMode = checkoutMode,
				TrackBackUrl = trackBackUrl,
				AvailableGenders = GetAvailableGenders(),
				AvailablePasswordQuestions = GetAvailablePasswordQuestions()
			};
			return PartialView(model);
		}

		/// <summary>
		/// Creates a new account and signs it in.
		/// </summary>
		/// <param name="model">The model for the new account.</param>
		/// <returns>The associated view.</returns>
		[HttpPost]
		public ActionResult NewAccount(NewAccountViewModel model)
		{
			if (ModelState.IsValid)
			{
				// The posted question code is matched case-insensitively against the catalog, and
				// its question text is what Membership stores; First throws if no catalog entry
				// has that code.
				var passwordQuestion = _catalogManager.GetPasswordQuestions().First(pq => string.Equals(pq.Code, model.PasswordQuestion, StringComparison.OrdinalIgnoreCase)).Question;

				MembershipCreateStatus status;
				// The e-mail serves as both user name and e-mail, which is why other actions
				// resolve accounts through GetUserNameByEmail; the true argument creates the
				// account as approved.
				var user = Membership.CreateUser(model.Email, model.Password, model.Email, passwordQuestion, model.PasswordAnswer, true, out status) as WebStoreMembershipUser;

				if (status == MembershipCreateStatus.Success)
				{
					// Profile fields are saved before signing in; GenderId.Value requires the
					// posted gender to be present.
					var profile = user.Profile as YosemiteProfile;
					profile.LastName = model.LastName;
					profile.BirthDate = model.BirthDate;
					profile.FirstName = model.FirstName;
					profile.MiddleName = model.MiddleName;
					profile.GenderId = model.GenderId.Value;
					profile.Save();

					// Signs in with the RememberMe choice, which also moves the anonymous basket
					// to the new account.
					SignIn(user, model.RememberMe);

					_notifier.Notify(NotificationType.Confirmation, Yosemite.Web.Resources.Controllers.AccountController.NewAccountConfirmationMessage);
					// The welcome mail is sent only if an e-mail template with On = "NewAccount"
					// is configured; its Code selects the template, and the anonymous object
					// supplies its fields in the user's current culture.
					var te = _yosemiteConfiguration.Emails.Cast<TemplateElement>().FirstOrDefault(tel => tel.On.Equals(NewAccountEmailTemplateKey, StringComparison.OrdinalIgnoreCase));
					if (te != null)
					{
						var templateData = new
						{
							StoreName = Branding.StoreName,
							profile.LastName,
							profile.FirstName,
							profile.MiddleName,
							Gender = Genders.Find(profile.GenderId).Name
						};
						_storeServiceClient.SendMail(new MailAddress(user.Email), te.Code, templateData, _userContextManager.CultureId);
					}
					// Same redirect rule as sign-in, except that a checkout return always tracks
					// the AccountCreated virtual page, whose URL is an empty string when it is not
					// configured.
					if (Url.IsLocalUrl(model.ReturnUrl))
					{
						if (!string.Equals(model.ReturnUrl, Url.Action("Index", "Checkout"), StringComparison.OrdinalIgnoreCase))
						{
							return JavascriptRedirect(model.ReturnUrl);
						}
						return JavascriptTrackAndRedirect(GetVirtualPageUrl(AccountCreatedVirtualPageOn), model.ReturnUrl);
					}
					return JavascriptRedirect("Index", "Account");
				}
				// Creation failures put the MembershipCreateStatus name into the formatted
				// message, e.g. DuplicateUserName, and return only the notifications.
				_notifier.Notify(NotificationType.Error, string.Format(Yosemite.Web.Resources.Controllers.AccountController.UserCreationErrorMessage, status));
				return JavascriptNotifications();
			}

			// The drop-down lists are rebuilt here because the redisplayed form needs them.
			model.AvailableGenders = GetAvailableGenders();
			model.AvailablePasswordQuestions = GetAvailablePasswordQuestions();
			return PartialView(model);
		}

		/// <summary>
		/// Assign a new password to the user
		/// </summary>
		/// <param name="providerUserkey">The user to change.</param>
		/// <param name="returnUrl">The return url after the password assignment</param>
		/// <returns><see cref="ActionResult"/>.</returns>
		[HttpGet]
		public ActionResult NewPassword(Guid providerUserkey, string returnUrl)
		{
			// Reachable directly with a provider key; the password change itself depends on
			// TemporaryPassword having been set earlier in this user context.
			var model = new NewPasswordViewModel { ProviderUserKey = providerUserkey, ReturnUrl = returnUrl };
			return PartialView(model);
		}

		/// <summary>
		/// Posts the associated request to create a new password using the current cookie.
		/// </summary>
		/// <param name="model">Model containing the new password</param>
		/// <returns>An empty JSON string if the request failed, otherwise a JSON string with <see cref="NewPasswordRequestResult"/>.</returns>
		[HttpPost]
		public ActionResult NewPassword(NewPasswordViewModel model)
		{
			if (ModelState.IsValid)
			{
				// The user is identified by the provider key from the posted model, not by the
				// current sign-in.
				var user = Membership.GetUser(model.ProviderUserKey) as WebStoreMembershipUser;
				// The old password passed is the one ResetPassword produced in ForgotPassword
				// POST; if it is empty or no longer current, ChangePassword returns false and the
				// error branch below runs.
				if (user.ChangePassword(TemporaryPassword, model.NewPassword))
				{
					_notifier.Notify(NotificationType.Confirmation, Yosemite.Web.Resources.Controllers.AccountController.NewPasswordConfirmationMessage);
					// Signs the user in with a non-persistent cookie after the change.
					SignIn(user, false);
					// Sends the NewPassword template mail only when that template is configured,
					// using the same fields as the welcome mail.
					var te = _yosemiteConfiguration.Emails.Cast<TemplateElement>().FirstOrDefault(tel => tel.On.Equals(NewPasswordEmailTemplateKey, StringComparison.OrdinalIgnoreCase));
					if (te != null)
					{
						var profile = user.Profile as YosemiteProfile;
						var templateData = new
						{
							StoreName = Branding.StoreName,
							profile.LastName,
							profile.FirstName,
							profile.MiddleName,
							Gender = Genders.Find(profile.GenderId).Name
						};

						_storeServiceClient.SendMail(new MailAddress(user.Email), te.Code, templateData, _userContextManager.CultureId);
					}
					// Unlike sign-in, there is no checkout tracking here: a local return URL is
					// followed and anything else goes to the account index.
					if (Url.IsLocalUrl(model.ReturnUrl))
					{
						return JavascriptRedirect(model.ReturnUrl);
					}
					return JavascriptRedirect("Index", "Account");
				}
				_notifier.Notify(NotificationType.Error, Yosemite.Web.Resources.Controllers.AccountController.NewPasswordErrorMessage);
				return JavascriptNotifications();
			}
			return PartialView(model);
		}

		/// <summary>
		/// Renders the order history of the current user.
		/// </summary>
		/// <returns>The order history partial view.</returns>
		[ChildActionOnly, Authorize]
		public ActionResult OrderHistory()
		{
			var model = new OrderHistoryViewModel();

			// Only the most recent order is summarised; with no order the model's Order stays
			// unset.
			var lastOrder = _orderManager.GetLastOrder();
			if (lastOrder != null)
			{
				// Tracking numbers are collected from every order subset's additional data entries
				// coded "TrackingNumber" (case-insensitive), skipping non-string or empty values;
				// e.g. subsets holding "AB1" and "" yield just ["AB1"].
				model.Order = new OrderHistoryViewModel.OrderViewModel
				{
					Status = lastOrder.Status,
					OrderNumber = lastOrder.OrderNumber,
					CreationDate = lastOrder.CreationDate,
					TrackingNumbers = lastOrder.OrderSubsets.SelectMany(os => os.AdditionalData)
						.Where(ad => "TrackingNumber".Equals(ad.Code, StringComparison.OrdinalIgnoreCase))
						.Select(ad => ad.Value as string)
						.Where(tn => !string.IsNullOrEmpty(tn))
						.ToList<string>()
				};
			}

			return PartialView(model);
		}

		/// <summary>
		/// Renders the orders of the current user.
		/// </summary>
		/// <returns>The orders page.</returns>
		[Authorize, HttpGet]
		public ActionResult Orders()
		{
			// The default status value counts as in process alongside the active statuses; an
			// order whose status is in neither array appears in no list.
			var processesStatuses = new[] { default(OrderStatus), OrderStatus.PaymentDue, OrderStatus.OnHold, OrderStatus.FurtherInquiryRequired, OrderStatus.ReceivedInvalidData, OrderStatus.Approved, OrderStatus.InProcess, OrderStatus.Transmitted, OrderStatus.PartiallyShipped, OrderStatus.Shipped };
			var previousStatuses = new[] { OrderStatus.Rejected, OrderStatus.Canceled };

			// Fetched once with int.MaxValue and 0 as arguments, then split in memory by status.
			var orders = _orderManager.GetOrders(int.MaxValue, 0);

			var model = new OrdersViewModel
			{
				InProcessOrders = orders.Orders.Where(o => processesStatuses.Contains(o.Status)),
				PreviousOrders = orders.Orders.Where(o => previousStatuses.Contains(o.Status))
			};

			return View(model);
		}

		/// <summary>
		/// Renders the specified order of the current user.
		/// </summary>
		/// <param name="orderNumber">The order number.</param>
		/// <returns>The order page.</returns>
		[Authorize, HttpGet]
		public ActionResult Order(int orderNumber)
		{
			// Looked up together with the current user name; a null result sends the user back to
			// Orders.
			var order = _orderManager.GetOrder(_userContextManager.Username, orderNumber);
			if (order == null)
			{
				return RedirectToAction("Orders");
			}

			// Carriers are materialised once because the shipping-rate projection below searches
			// them for every subset.
			var carriers = _catalogManager.GetCarriers().ToArray();
			// Country names in the order's culture, keyed by id, falling back to the ISO3 and then
			// the ISO2 code; e.g. an empty name with ISO3 "FRA" shows "FRA". ToDictionary throws
			// if two countries share an id.
			var countriesNames = _storeServiceClient.GetAllCountries(order.CultureId).ToDictionary(c => c.CountryId, c => string.IsNullOrEmpty(c.Name) ? (string.IsNullOrEmpty(c.ISO3Code) ? c.ISO2Code : c.ISO3Code) : c.Name);

			// The billing address is always built; the shipping address stays null when the order
			// has none.
			var model = new OrderViewModel
			{
				Order = order,
				BillingAddress = CreateAddressViewModel(order.CultureId, order.BillingAddress, countriesNames),
				ShippingAddress = order.ShippingAddress != null ? CreateAddressViewModel(order.CultureId, order.ShippingAddress, countriesNames) : null
			};

			// One rate per subset, in subset id order. Carrier shows the name or, if empty, the
			// code. Logo comes from the first carrier with the same code and a file; its alt text
			// falls back from the file description to the rate description to the rate code. Logo
			// is null when no such carrier exists.
			model.ShippingRates = order.OrderSubsets.OrderBy(os => os.OrderSubsetId).Select(os => new OrderShippingRateViewModel
						{
							Code = os.ShippingRateCode,
							IsOrderSubsetVirtual = os.IsVirtual,
							Description = os.ShippingRateDescription,
							Carrier = string.IsNullOrEmpty(os.CarrierName) ? os.CarrierCode : os.CarrierName,
							Logo = carriers.Where(c => c.Code == os.CarrierCode && c.File != null).Select(c => c.File).Select(f => new ImageViewModel(f.Path, f.Title, (string.IsNullOrEmpty(f.Description) ? (string.IsNullOrEmpty(os.ShippingRateDescription) ? os.ShippingRateCode : os.ShippingRateDescription) : f.Description))).FirstOrDefault()
						}).ToList();

			return View(model);
		}

		/// <summary>
		/// Renders the password change page of the user.
		/// </summary>
		/// <returns>The password change partial view.</returns>
		[Authorize, HttpGet, NoCache]
		public ActionResult Password()
		{
			var model = new PasswordViewModel();
			return PartialView(model);
		}


		/// <summary>
		/// Changes the account password of the current user.
		/// </summary>
		/// <param name="model">The model containing the old password and the new one.</param>
		/// <returns>An empty JSON string if the password change failed, otherwise a JSON string with <see cref="AuthenticationResult"/>.</returns>
		[HttpPost, Authorize]
		public ActionResult Password(PasswordViewModel model)
		{
			if (ModelState.IsValid)
			{
				string message;

				NotificationType type;

				// Changes the password of the signed-in user; both outcomes redirect to the
				// account index, and only the queued notification differs.
				if (_userContextManager.User.ChangePassword(model.CurrentPassword, model.NewPassword))
				{
					type = NotificationType.Confirmation;
					message = Yosemite.Web.Resources.Controllers.AccountController.PasswordConfirmationMessage;
				}
				else
				{
					type = NotificationType.Error;
					message = Yosemite.Web.Resources.Controllers.AccountController.PasswordErrorMessage;
				}
				_notifier.Notify(type, message);

				return JavascriptRedirect(Url.Action("Index", "Account"));
			}
			return PartialView(model);
		}

		/// <summary>
		/// Renders the profile of the current user.
		/// </summary>
		/// <returns>The partial view displaying the user profile.</returns>
		[ChildActionOnly, Authorize]
		public ActionResult UserProfile()
		{
			// Reads the signed-in user's profile as YosemiteProfile; Gender receives the looked-up
			// gender entry, not its id.
			var userContextprofile = _userContextManager.User.Profile as YosemiteProfile;
			var userprofile = new UserProfileViewModel
			{
				LastName = userContextprofile.LastName,
				FirstName = userContextprofile.FirstName,
				BirthDate = userContextprofile.BirthDate,
				MiddleName = userContextprofile.MiddleName,
				Gender = Genders.Find(userContextprofile.GenderId),
				Email = _userContextManager.User.Email
			};

			return PartialView(userprofile);
		}


		/// <summary>
		/// Deletes the account of the current user.
		/// </summary>
		/// <returns>The redirect to Home.Index.</returns>
		[Authorize, HttpPost, ValidateAntiForgeryToken]
		public ActionResult Delete()
		{
			// The user is signed out and the basket moved to an anonymous session before the
			// account is deleted, under the user name read from the user context manager.
			SignOut();
			Membership.DeleteUser(_userContextManager.Username);
			_notifier.Notify(NotificationType.Confirmation, Yosemite.Web.Resources.Controllers.AccountController.AccountDeletionConfirmation);
			return RedirectToAction("Index", "Home");
		}


		/// <summary>
		/// Renders the personal informations of the current user.
		/// </summary>
		/// <param name="checkoutMode">Indicates whether the view is to be rendered in the account page or the checkout page.</param>
		/// <param name="trackUrl">The tracking URL, if any.</param>
		/// <param name="returnUrl">The return URL, if any.</param>
		/// <returns>The personal informations partial view.</returns>
		[ChildActionOnly]
		public ActionResult Information(bool checkoutMode, string trackUrl, string returnUrl)
		{
			// Prefills the personal-information form from the current profile; the form is used on
			// both the account page and the checkout page, as checkoutMode tells.
			var userContextprofile = _userContextManager.User.Profile as YosemiteProfile;
			var userprofile = new InformationViewModel
			{
				TrackUrl = trackUrl,
				CheckoutMode = checkoutMode,
				GenderId = userContextprofile.GenderId,
				LastName = userContextprofile.LastName,
				FirstName = userContextprofile.FirstName,
				BirthDate = userContextprofile.BirthDate,
				MiddleName = userContextprofile.MiddleName,
				Email = _userContextManager.User.Email,
				AvailableGenders = GetAvailableGenders()
			};

			return PartialView(userprofile);
		}

		/// <summary>
		/// Edits the perosnal information.
		/// </summary>
		/// <returns>The associated view.</returns>
		[Authorize]
		[HttpPost]
		public ActionResult Information(InformationViewModel model)
		{
			ActionResult returnResult;
			if (ModelState.IsValid)
			{
				var profile = _userContextManager.User.Profile as YosemiteProfile;
				profile.LastName = model.LastName;
				profile.FirstName = model.FirstName;
				profile.BirthDate = model.BirthDate;
				profile.MiddleName = model.MiddleName;
				profile.GenderId = model.GenderId.Value;
				// The newsletter subscriber is updated with the old e-mail as the first argument
				// and the new one as the second, so this must run before User.Email is overwritten
				// on the next line.
				_newsletterManager.UpdateSubscriber(_userContextManager.User.Email, model.Email, model.FirstName, model.LastName);
				_userContextManager.User.Email = model.Email;
				// UpdateUser persists the changed e-mail on the membership user.
				Membership.UpdateUser(_userContextManager.User);
				_notifier.Notify(NotificationType.Confirmation, Yosemite.Web.Resources.Controllers.AccountController.InformationConfirmationMessage);
				// In checkout the response is script that moves the checkout view model to step 1
				// while showing notifications; elsewhere it redirects to the account index.
				if (model.CheckoutMode)
				{
					returnResult = JavascriptWithNotifications(string.Format("ko.dataFor($('[data-model=\"Yosemite.Checkout\"]').get(0)).step({0});", 1));
				}
				else
				{
					returnResult = JavascriptRedirect(Url.Action("Index", "Account"));
				}
			}
			else
			{
				model.AvailableGenders = GetAvailableGenders();
				returnResult = PartialView(model);
			}
			return returnResult;
		}

		/// <summary>
		/// Renders the forms for the user to change his secret question and answer.
		/// </summary>
		/// <returns>The forms partial view.</returns>
		[Authorize, HttpGet, NoCache]
		public ActionResult Secret()
		{
			// Maps the account's stored question text back to its catalog code so the current
			// question is preselected; the result is null if no catalog question matches.
			var passwordQuestion = _catalogManager.GetPasswordQuestions().Where(pq => string.Equals(pq.Question, _userContextManager.User.PasswordQuestion, StringComparison.OrdinalIgnoreCase)).Select(pq => pq.Code).FirstOrDefault();
			var model = new SecretViewModel
			{
				AvailablePasswordQuestions = GetAvailablePasswordQuestions(passwordQuestion)
			};
			return PartialView(model);
		}

		/// <summary>
		/// Changes the secret question and the secret answer for the current user.
		/// </summary>
		/// <param name="model"></param>
		/// <returns>An empty JSON string if the change failed, otherwise a JSON string with <see cref="AuthenticationResult"/>.</returns>
		[HttpPost, Authorize]
		public ActionResult Secret(SecretViewModel model)
		{
			if (ModelState.IsValid)
			{
				// Codes are compared ordinally here, so the match is case-sensitive, unlike the
				// case-insensitive match in NewAccount; First throws when no code matches.
				var passwordQuestion = _catalogManager.GetPasswordQuestions().First(pq => string.Equals(pq.Code, model.PasswordQuestion)).Question;
				string message;
				NotificationType type;
				// ChangePasswordQuestionAndAnswer needs the current password, so a wrong password
				// gives the error notification; either way the user returns to the account index.
				if (_userContextManager.User.ChangePasswordQuestionAndAnswer(model.Password, passwordQuestion, model.PasswordAnswer))
				{
					message = Yosemite.Web.Resources.Controllers.AccountController.SecretConfirmationMessage;
					type = NotificationType.Confirmation;
				}
				else
				{
					message = Yosemite.Web.Resources.Controllers.AccountController.SecretErrorMessage;
					type = NotificationType.Error;

				}
				_notifier.Notify(type, message);
				return JavascriptRedirect(Url.Action("Index", "Account"));
			}
			model.AvailablePasswordQuestions = GetAvailablePasswordQuestions();
			return PartialView(model);
		}
		#endregion

		#region private methods

		/// <summary>
		/// Gets the country list.
		/// </summary>
		/// <returns>The country list.</returns>
		private IEnumerable<SelectListItem> GetAvailableCountries()
		{
			// Lists the store's countries, labelled by name or by ISO3 then ISO2 code when the
			// name is missing, sorted by label, with the country of the visitor's location
			// preselected.
			var items = _userContextManager.StoreContext.AvailableCountries.Select(ac => new SelectListItem { Text = (string.IsNullOrEmpty(ac.Name) ? (string.IsNullOrEmpty(ac.ISO3Code) ? ac.ISO2Code : ac.ISO3Code) : ac.Name), Value = ac.CountryId.ToString(), Selected = ac.CountryId == _userContextManager.Location.CountryId })
					.OrderBy(si => si.Text).ToList();
			// A blank first item lets the form start with no choice; e.g. three countries become
			// four items.
			items.Insert(0, new SelectListItem());
			return items;
		}

		/// <summary>
		/// Edit an address
		/// </summary>
		/// <param name="id">The id of the address to edit</param>
		/// <returns>The result view</returns>
		private ActionResult EditAddress(Guid? id)
		{
			var model = new AddressViewModel
			{
				AddressId = id,
				RequiresName = true,
				AvailableCountries = GetAvailableCountries(),
				AvailableGenders = GetAvailableGenders()
			};

			// With an id, the form is filled from the matching saved address; an unknown id leaves
			// only the id and the lists set.
			if (model.AddressId != null)
			{
				var currentAddress = _userContextManager.User.Profile.Addresses.FirstOrDefault(a => a.AddressId == model.AddressId.Value);
				if (currentAddress != null)
				{
					model.City = currentAddress.City;
					model.Company = currentAddress.Company;
					model.CountryId = currentAddress.CountryId;
					model.DigiCode = currentAddress.DigiCode;
					model.FaxNumber = currentAddress.FaxNumber;
					model.FirstName = currentAddress.FirstName;
					model.Floor = currentAddress.Floor;
					model.LastName = currentAddress.LastName;
					model.Line1 = currentAddress.Line1;
					model.Line2 = currentAddress.Line2;
					model.Line3 = currentAddress.Line3;
					model.MiddleName = currentAddress.MiddleName;
					model.MobileNumber = currentAddress.MobileNumber;
					model.Name = currentAddress.Name;
					model.PhoneNumber = currentAddress.PhoneNumber;
					model.RegionId = currentAddress.RegionId;
					model.ZipCode = currentAddress.ZipCode;
					// The gender is kept in the address's additional data under "gender", the same
					// key RegisterAddress writes.
					model.GenderId = currentAddress.AdditionalData.Get<byte?>("gender");
				}
			}
			else
			{
				// A new address is prefilled with the profile's name and gender and with the
				// visitor's location.
				var profile = (YosemiteProfile)_userContextManager.User.Profile;
				model.GenderId = profile.GenderId;
				model.LastName = profile.LastName;
				model.FirstName = profile.FirstName;
				model.MiddleName = profile.MiddleName;
				model.ZipCode = _userContextManager.Location.ZipCode;
				model.RegionId = _userContextManager.Location.RegionId;
				model.CountryId = _userContextManager.Location.CountryId;
			}

			// Ajax requests get the partial form; all others get the full page.
			if (Request.IsAjaxRequest())
			{
				return PartialView(model);
			}

			return View(model);
		}

		/// <summary>
		/// Deletes an address
		/// </summary>
		/// <param name="id">The id of the address</param>
		/// <returns>Redirection to the index action of the Account controller</returns>
		private ActionResult DeleteAddress(Guid? id)
		{
			// A null or unknown id finds no address and only produces an error notification;
			// either way the user is redirected to the account index.
			var address = _userContextManager.User.Profile.Addresses.FirstOrDefault(a => a.AddressId == id);
			if (address == null)
			{
				_notifier.Notify(NotificationType.Error, Yosemite.Web.Resources.Controllers.AccountController.AddressNotFoundErrorMessage);
			}
			else
			{
				_userContextManager.User.Profile.Addresses.Remove(address);
				// The removal is persisted the same way as additions, through
				// Membership.UpdateUser.
				Membership.UpdateUser(_userContextManager.User);
				_notifier.Notify(NotificationType.Confirmation, Yosemite.Web.Resources.Controllers.AccountController.AddressDeletionConfirmationMessage);
			}
			return RedirectToAction("Index", "Account");
		}

		/// <summary>
		/// Returns the list of available genders
		/// </summary>
		/// <returns>the list of gender</returns>
		private IEnumerable<SelectListItem> GetAvailableGenders()
		{
			// Builds the gender drop-down from Genders.All, valued by id, with a blank first item.
			var items = Genders.All.Select(g => new SelectListItem { Text = g.Name, Value = g.Id.ToString() })
							   .ToList();
			items.Insert(0, new SelectListItem());
			return items;
		}

		/// <summary>
		/// Gets the password question list.
		/// </summary>
		/// <returns>The password question list.</returns>
		private IEnumerable<SelectListItem> GetAvailablePasswordQuestions(string selectedPasswordQuestion = null)
		{
			// Marks as selected the question whose code equals selectedPasswordQuestion, ignoring
			// case; with the default null nothing is selected.
			var items = _catalogManager.GetPasswordQuestions().Select(pq => new SelectListItem { Value = pq.Code, Text = pq.Question, Selected = string.Equals(pq.Code, selectedPasswordQuestion, StringComparison.OrdinalIgnoreCase) })
					.ToList();
			items.Insert(0, new SelectListItem());
			return items;
		}

		/// <summary>
		/// Registers the specified address in the user profile.
		/// </summary>
		/// <param name="user">The <see cref="WebStoreMembershipUser"/>.</param>
		/// <param name="model">The <see cref="AddressViewModel"/>.</param>
		private void RegisterAddress(WebStoreMembershipUser user, AddressViewModel model)
		{
			// Updates the address with the same id in place, or creates and appends a new one; a
			// null id gets a fresh Guid that is also written back to the model.
			var address = user.Profile.Addresses.FirstOrDefault(a => a.AddressId == model.AddressId);
			if (address == null)
			{
				address = new Address { AddressId = model.AddressId == null ? (Guid)(model.AddressId = Guid.NewGuid()) : model.AddressId.Value };
				user.Profile.Addresses.Add(address);
			}
			address.City = model.City;
			address.Company = model.Company;
			// CountryId.Value requires a country in the posted model.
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
			// The gender goes into additional data under "gender", matching what EditAddress and
			// CreateAddressViewModel read.
			address.AdditionalData.Update("gender", model.GenderId);
		}

		/// <summary>
		/// Sign in the specified user.
		/// </summary>
		/// <param name="user">The user.</param>
		/// <param name="createPersistentCookie">Indicates whether a persistent cookie should be created.</param>
		private void SignIn(MembershipUser user, bool createPersistentCookie)
		{
			// Issues the forms-authentication cookie, persistent when requested, then hands the
			// current basket to the named user.
			FormsAuthentication.SetAuthCookie(user.UserName, createPersistentCookie);
			_basketManager.TransfertBasketTo(user.UserName);
		}

		/// <summary>
		/// Signs the current user out.
		/// </summary>
		private void SignOut()
		{
			// Clears the forms-authentication cookie, then moves the basket back to an anonymous
			// owner.
			FormsAuthentication.SignOut();
			_basketManager.TransfertBasketToAnonymous();
		}
		#endregion

		#region virtual pages
		private string GetVirtualPageUrl(string on)
		{
			// Finds the analytics virtual page whose On equals the key, ignoring case; returns an
			// empty string rather than null when none is configured.
			var virtualPageElement = _yosemiteConfiguration.Analytics.VirtualPages.Cast<PageElement>().FirstOrDefault(vp => string.Equals(vp.On, on, StringComparison.OrdinalIgnoreCase));
			if (virtualPageElement != null)
			{
				return virtualPageElement.Url;
			}
			return string.Empty;
		}
		#endregion
		#endregion

		#region fields

		/// <summary>
		/// Matched against the On attribute of analytics virtual pages to find the page tracked
		/// when sign-in returns to checkout.
		/// </summary>
		private const string LoginVirtualPageOn = "Login";

		/// <summary>
		/// User-context key under which the reset password is kept between ForgotPassword and
		/// NewPassword.
		/// </summary>
		private const string TemporaryPasswordUserContextKey = "TemporaryPassword";

		/// <summary>
		/// On value of the e-mail template sent after account creation.
		/// </summary>
		private const string NewAccountEmailTemplateKey = "NewAccount";

		/// <summary>
		/// On value of the virtual page tracked when a new account returns to checkout.
		/// </summary>
		private const string AccountCreatedVirtualPageOn = "AccountCreated";

		/// <summary>
		/// On value of the e-mail template sent after a password change; also used as the view name
		/// of the new-password form.
		/// </summary>
		private const string NewPasswordEmailTemplateKey = "NewPassword";

		private readonly INotifier _notifier;
		/// <summary>
		/// Per-user state store; it holds TemporaryPassword across requests.
		/// </summary>
		private readonly IUserContext _userContext;
		private readonly IOrderManager _orderManager;
		private readonly IBasketManager _basketManager;
		private readonly ICatalogManager _catalogManager;
		private readonly INewsletterManager _newsletterManager;
		private readonly IUserContextManager _userContextManager;
		private readonly IStoreServiceClient _storeServiceClient;
		private readonly YosemiteConfiguration _yosemiteConfiguration;
		#endregion

		/// <summary>
		/// Maps an order's address into the address view model for display, taking the country name
		/// from countriesNames; the indexer throws if the order's country id is not in the
		/// dictionary.
		/// </summary>
		private AddressViewModel CreateAddressViewModel(int cultureId, OrderAddress address, Dictionary<int, string> countriesNames)
		{
			var model = new AddressViewModel
			{
				City = address.CityName,
				Company = address.CompanyName,
				CountryId = address.CountryId,
				DigiCode = address.DigiCode,
				Email = address.EmailAddress,
				FaxNumber = address.FaxNumber,
				FirstName = address.FirstName,
				Floor = address.FloorNumber,
				GenderId = address.AdditionalData.Get<byte?>("gender"),
				LastName = address.LastName,
				Line1 = address.Address1,
				Line2 = address.Address2,
				Line3 = address.Address3,
				MiddleName = address.MiddleName,
				MobileNumber = address.MobileNumber,
				Name = address.Name,
				PhoneNumber = address.PhoneNumber,
				RegionId = address.RegionId,
				ZipCode = address.ZipCode,
				CountryName = countriesNames[address.CountryId],
			};

			if (address.RegionId != null)
			{
				// The region name is fetched only when the address has a region, from that
				// country's regions in the order's culture. It falls back to the region code when
				// the name is empty and stays null if no region matches.
				model.RegionName = _storeServiceClient.GetRegions(address.CountryId, cultureId).Where(r => r.RegionId == address.RegionId.Value).Select(r => string.IsNullOrEmpty(r.Name) ? r.Code : r.Name).FirstOrDefault();
			}

			return model;
		}
	}
}
