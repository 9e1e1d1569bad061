/*
 * Holds the form for setting a new password for an account identified by ProviderUserKey and
 * Email. Only the new password and its confirmation carry validation attributes.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Melreza.WebStore.Yosemite.Web.Models.Account
{
    public class NewPasswordViewModel
    {
        /// <summary>
        /// These three values round-trip through the form unvalidated, so the receiving code must
        /// not assume they are well-formed.
        /// </summary>
        public string ReturnUrl { get; set; }
        public Guid ProviderUserKey { get; set; }
        public string Email { get; set; }

        /// <summary>
        /// The length must be 5 to 200 characters; a value of 4 or 201 characters fails with
        /// NewPasswordStringLength.
        /// </summary>
        [DataType(DataType.Password)]
        [StringLength(200, MinimumLength = 5, ErrorMessageResourceType = typeof(Resources.Models.Account.NewPasswordViewModel), ErrorMessageResourceName = "NewPasswordStringLength")]
        [Display(ResourceType = typeof(Resources.Models.Account.NewPasswordViewModel), Name = "NewPasswordDisplay")]
        [Required(ErrorMessageResourceType = typeof(Resources.Models.Account.NewPasswordViewModel), ErrorMessageResourceName = "NewPasswordRequired")]
        public string NewPassword { get; set; }

        /// <summary>
        /// Must equal NewPassword exactly, or NewPasswordConfirmationInvalid is reported.
        /// </summary>
        [DataType(DataType.Password)]
        [Display(ResourceType = typeof(Resources.Models.Account.NewPasswordViewModel), Name = "NewPasswordConfirmationDisplay")]
        [Required(ErrorMessageResourceType = typeof(Resources.Models.Account.NewPasswordViewModel), ErrorMessageResourceName = "NewPasswordConfirmationRequired")]
        [Compare("NewPassword", ErrorMessageResourceType = typeof(Resources.Models.Account.NewPasswordViewModel), ErrorMessageResourceName = "NewPasswordConfirmationInvalid")]
        public string NewPasswordConfirmation { get; set; }
    }
}
