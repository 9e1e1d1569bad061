/*
 * Holds a password-change form for the signed-in user. Attributes require the current password and
 * a confirmed new password of 5 to 200 characters. Validate then checks the current password
 * against the membership store for the name of the user on the current request.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;
using System.Web.Security;

namespace Melreza.WebStore.Yosemite.Web.Models.Account
{
    public class PasswordViewModel : IValidatableObject
    {
        /// <summary>
        /// Required but not length-limited. Whether it is correct is decided only in Validate.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(Resources.Models.Account.PasswordViewModel), ErrorMessageResourceName = "CurrentPasswordRequired")]
        [DataType(DataType.Password)]
        [Display(ResourceType = typeof(Resources.Models.Account.PasswordViewModel), Name = "CurrentPasswordDisplay")]
        public string CurrentPassword { get; set; }

        /// <summary>
        /// Same 5 to 200 character rule as the other password forms, with this form's own resource
        /// messages.
        /// </summary>
        [DataType(DataType.Password)]
        [StringLength(200, MinimumLength = 5, ErrorMessageResourceType = typeof(Resources.Models.Account.PasswordViewModel), ErrorMessageResourceName = "NewPasswordStringLength")]
        [Display(ResourceType = typeof(Resources.Models.Account.PasswordViewModel), Name = "NewPasswordDisplay")]
        [Required(ErrorMessageResourceType = typeof(Resources.Models.Account.PasswordViewModel), ErrorMessageResourceName = "NewPasswordRequired")]
        public string NewPassword { get; set; }

        /// <summary>
        /// Must match NewPassword exactly, or NewPasswordConfirmationInvalid is attached to this
        /// field.
        /// </summary>
        [DataType(DataType.Password)]
        [Display(ResourceType = typeof(Resources.Models.Account.PasswordViewModel), Name = "NewPasswordConfirmationDisplay")]
        [Required(ErrorMessageResourceType = typeof(Resources.Models.Account.PasswordViewModel), ErrorMessageResourceName = "NewPasswordConfirmationRequired")]
        [Compare("NewPassword", ErrorMessageResourceType = typeof(Resources.Models.Account.PasswordViewModel), ErrorMessageResourceName = "NewPasswordConfirmationInvalid")]
        public string NewPasswordConfirmation { get; set; }

        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // The user name comes from HttpContext.Current, so this check needs a live request
            // with a signed-in identity. ValidateUser returns false when the name and password
            // don't match a member.
            if (!Membership.ValidateUser(HttpContext.Current.User.Identity.Name, CurrentPassword))
            {
                // Keyed to "CurrentPassword" so the CurrentPasswordInvalid message appears on that
                // field.
                yield return new ValidationResult(Resources.Models.Account.PasswordViewModel.CurrentPasswordInvalid, new[] { "CurrentPassword" });
            }
        }
    }
}
