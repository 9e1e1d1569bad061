/*
 * Holds a form for changing the signed-in user's secret question and answer. The user must confirm
 * the change with their password, which Validate checks against the membership store.
 * AvailablePasswordQuestions supplies the choices for a drop-down and is never null when read.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;

namespace Melreza.WebStore.Yosemite.Web.Models.Account
{
    public class SecretViewModel : IValidatableObject
    {
        /// <summary>
        /// A private auto-property used as the backing store. It starts null and is filled by the
        /// setter or by the getter below.
        /// </summary>
        private IEnumerable<SelectListItem> _availablePasswordQuestions { get; set; }

        public IEnumerable<SelectListItem> AvailablePasswordQuestions
        {
            // A null store is replaced by an empty sequence through the public setter, so views
            // can enumerate the choices without a null check.
            get { return _availablePasswordQuestions ?? (AvailablePasswordQuestions = Enumerable.Empty<SelectListItem>()); }
            set { _availablePasswordQuestions = value; }
        }

        /// <summary>
        /// Only presence is checked here. Whether the password is correct is decided in Validate.
        /// </summary>
        [Display(ResourceType = typeof(Resources.Models.Account.SecretViewModel), Name = "PasswordDisplay")]
        [Required(ErrorMessageResourceType = typeof(Resources.Models.Account.SecretViewModel), ErrorMessageResourceName = "PasswordRequired")]
        [DataType(DataType.Password)]
        public string Password { get; set; }

        [Display(ResourceType = typeof(Resources.Models.Account.SecretViewModel), Name = "PasswordQuestionDisplay")]
        [Required(ErrorMessageResourceType = typeof(Resources.Models.Account.SecretViewModel), ErrorMessageResourceName = "PasswordQuestionRequired")]
        public string PasswordQuestion { get; set; }

        /// <summary>
        /// The answer is required and capped at 200 characters. The question has no length limit.
        /// </summary>
        [StringLength(200, ErrorMessageResourceType = typeof(Resources.Models.Account.SecretViewModel), ErrorMessageResourceName = "PasswordAnswerStringLength")]
        [Display(ResourceType = typeof(Resources.Models.Account.SecretViewModel), Name = "PasswordAnswerDisplay")]
        [Required(ErrorMessageResourceType = typeof(Resources.Models.Account.SecretViewModel), ErrorMessageResourceName = "PasswordAnswerRequired")]
        [DataType(DataType.Text)]
        public string PasswordAnswer { get; set; }

        /// <summary>
        /// Yields at most one error, and only when the password does not match the current user.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // Uses the identity name on the current request, so HttpContext.Current must be
            // available and the user signed in.
            if (!Membership.ValidateUser(HttpContext.Current.User.Identity.Name, Password))
            {
                // Keyed to "Password" so PasswordInvalid appears beside the password field.
                yield return new ValidationResult(Resources.Models.Account.SecretViewModel.PasswordInvalid, new[] { "Password" });
            }
        }
    }
}
