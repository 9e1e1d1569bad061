/*
 * Serves vendor pages: standard content pages looked up by code, and the contact form.
 * StandardContent treats an empty content source differently from a missing page: the first
 * renders the view without content, the second notifies an error and redirects home. The contact
 * form is shown by GET and posted by Ajax. A valid post mails the fields through the store service
 * client to the configured contact address, and the user learns the outcome from a notification
 * plus a JavaScript result.
 */
using System;
using System.Net.Mail;
using System.Web.Mvc;
using Melreza.WebStore.Client;
using Melreza.WebStore.Yosemite.Web.Models.Vendor;
using Melreza.WebStore.Yosemite.Web.Resources.Views.Shared;
using Melreza.WebStore.Yosemite.Web.Runtime.Configuration;
using Melreza.WebStore.Yosemite.Web.Runtime.Managers;
using Melreza.WebStore.Yosemite.Web.Runtime.Notifier;
using Melreza.WebStore.Yosemite.Web.Runtime.Profile;
using Melreza.WebStore.Yosemite.Web.Runtime.Web.Mvc;
using VendorResources = Melreza.WebStore.Yosemite.Web.Resources.Controllers.VendorController;

namespace Melreza.WebStore.Yosemite.Web.Controllers.Vendor
{
    /// <summary>
    /// Represents the controller for the vendor specific pages.
    /// </summary>
    public class VendorController : BaseController
    {
        /// <summary>
        /// Key of the mail template that SendMail uses for contact messages.
        /// </summary>
        private const string ContactEmailTemplateKey = "Contact";
        private readonly INotifier _notifier;
        private readonly ISEOManager _seoManager;
        private readonly ICatalogManager _catalogManager;
        private readonly IUserContextManager _userContextManager;
        private readonly IStoreServiceClient _storeServiceClient;
        private readonly YosemiteConfiguration _yosemiteConfiguration;

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="yosemiteConfiguration">The configuration.</param>
        /// <param name="userContextManager">The user context manager.</param>
        /// <param name="notifier">The notifier.</param>
        /// <param name="catalogManager">The catalog manager.</param>
        /// <param name="seoManager">The SEO manager.</param>
        /// <param name="storeServiceClient">The store service client.</param>
        public VendorController(YosemiteConfiguration yosemiteConfiguration, IUserContextManager userContextManager, INotifier notifier, ICatalogManager catalogManager, ISEOManager seoManager, IStoreServiceClient storeServiceClient)
            : base(userContextManager, notifier, yosemiteConfiguration)
        {
            _notifier = notifier;
            _seoManager = seoManager;
            _catalogManager = catalogManager;
            _userContextManager = userContextManager;
            _storeServiceClient = storeServiceClient;
            _yosemiteConfiguration = yosemiteConfiguration;
        }

        /// <summary>
        /// Displays the standard content page .
        /// </summary>
        /// <param name="code">The code of the standard content.</param>
        /// <returns>The standard content view.</returns>
        [HttpGet]
        public ActionResult StandardContent(string code)
        {
            bool noContentItems;
            StandardContent standardContent = _catalogManager.GetStandardContent(code, out noContentItems);
            var viewModel = new StandardContentViewModel
                            {
                                NoContentItems = noContentItems
                            };

            // When the content source reports no items, the view is returned with only
            // NoContentItems set, and no not-found error is raised.
            if (!noContentItems)
            {
                // A null result while content is available means the code matched nothing. The
                // error is queued on the notifier before redirecting to the home page.
                if (standardContent == null)
                {
                    _notifier.Notify(NotificationType.Error, VendorResources.StandardContentNotFoundErrorMessage);

                    return RedirectToAction("Index", "Home");
                }

                viewModel.Code = standardContent.Code;
                viewModel.Title = standardContent.Title;
                viewModel.Content = standardContent.Content;
                viewModel.SubTitle = standardContent.Subtitle;
                viewModel.StandardContentSEO = _seoManager.GetStandardContentSEO(standardContent);
            }

            return View(viewModel);
        }

        /// <summary>
        /// Displays the contact page.
        /// </summary>
        /// <returns>The contact view.</returns>
        [HttpGet]
        public ActionResult Contact()
        {
            // Preselects the Ms gender in the empty form.
            var viewModel = new ContactViewModel {GenderId = Genders.Ms.Id};

            return View(viewModel);
        }

        /// <summary>
        /// Contacts with the given view model.
        /// </summary>
        /// <param name="model">The view model.</param>
        /// <returns>A javascript result to redirect or display the contact view.</returns>
        [HttpPost]
        [AjaxOnly]
        public ActionResult Contact(ContactViewModel model)
        {
            // An invalid model skips sending and re-renders the form partial with its validation
            // errors.
            if (ModelState.IsValid)
            {
                string js;

                try
                {
                    // Template data for the contact mail. The title is the name of the selected
                    // gender, and the shop name comes from the Branding resources.
                    var contact = new
                                  {
                                      ShopName = Branding.StoreName,
                                      Title = Genders.Find(model.GenderId.Value).Name,
                                      LastName = model.LastName,
                                      FirstName = model.FirstName,
                                      Email = model.Email,
                                      PhoneNumber = model.PhoneNumber,
                                      Message = model.Message
                                  };

                    // Sent in the user's culture. On success, the returned script records a
                    // ContactForm submit event with the client-side tracker.
                    _storeServiceClient.SendMail(new MailAddress(_yosemiteConfiguration.ContactEmailAddress), ContactEmailTemplateKey, contact, _userContextManager.CultureId);
                    js = "Yosemite.tracker.trackEvent(null, 'ContactForm', 'Submit Form', null, null, false);";

                    _notifier.Notify(NotificationType.Confirmation, VendorResources.ContactSendingSuccessMessage);
                }
                catch
                {
                    // Any exception in the try block, whether from building the data or from
                    // sending, leaves no tracking script and reports a generic send error.
                    js = string.Empty;
                    _notifier.Notify(NotificationType.Error, VendorResources.ContactSendingErrorMessage);
                }

                // Both outcomes are returned as JavaScript together with the notifications queued
                // above.
                return JavascriptWithNotifications(js);
            }

            return PartialView(model);
        }
    }
}
