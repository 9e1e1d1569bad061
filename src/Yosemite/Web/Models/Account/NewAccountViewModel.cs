/*
 * Holds the new-account registration form: name, gender, email, password with confirmation, birth
 * date, a secret question and answer, and the option lists a view shows as drop-downs. Data
 * annotations check presence, length and format, and take their messages from localized resources.
 * Validate adds one check against the membership store and rejects an email that already belongs
 * to a registered user. The two option lists never return null, because each getter stores an
 * empty sequence when nothing was set. ReturnUrl, TrackBackUrl and CheckoutMode carry navigation
 * state with no validation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web.Mvc;
using System.Web.Security;

namespace Melreza.WebStore.Yosemite.Web.Models.Account
{
    public class NewAccountViewModel : IValidatableObject
    {
        /// <summary>
        /// Backing fields stay null until a controller assigns options or a getter first fills them
        /// with an empty sequence.
        /// </summary>
        private IEnumerable<SelectListItem> _availableGenders;
        private IEnumerable<SelectListItem> _availablePasswordQuestions;

        public string ReturnUrl { get; set; }

        public string TrackBackUrl { get; set; }

        public bool CheckoutMode { get; set; }

        //Infos material
        public IEnumerable<SelectListItem> AvailableGenders
        {
            // A null field is replaced by an empty sequence and stored, so a view can enumerate
            // the options without a null check. Setting null later gives the same result on the
            // next read.
            get { return _availableGenders ?? (_availableGenders = Enumerable.Empty<SelectListItem>()); }
            set { _availableGenders = value; }
        }

        /// <summary>
        /// The type is nullable so a drop-down left unselected binds to null and Required reports
        /// GenderRequired, rather than letting a default of 0 through.
        /// </summary>
        [Display(ResourceType = typeof(Resources.Models.Account.NewAccountViewModel), Name = "GenderDisplay")]
        [Required(ErrorMessageResourceType = typeof(Resources.Models.Account.NewAccountViewModel), ErrorMessageResourceName = "GenderRequired")]
        public byte? GenderId { get; set; }

        /// <summary>
        /// Required, and at most 50 characters; each rule takes its message from the resource of
        /// the same name.
        /// </summary>
        [StringLength(50, ErrorMessageResourceType = typeof(Resources.Models.Account.NewAccountViewModel), ErrorMessageResourceName = "FirstNameStringLength")]
        [Display(ResourceType = typeof(Resources.Models.Account.NewAccountViewModel), Name = "FirstNameDisplay")]
        [DataType(DataType.Text)]
        [Required(ErrorMessageResourceType = typeof(Resources.Models.Account.NewAccountViewModel), ErrorMessageResourceName = "FirstNameRequired")]
        public string FirstName { get; set; }

        /// <summary>
        /// Optional: StringLength accepts null or empty, so the only rule is the 50-character
        /// limit.
        /// </summary>
        [StringLength(50, ErrorMessageResourceType = typeof(Resources.Models.Account.NewAccountViewModel), ErrorMessageResourceName = "MiddleNameStringLength")]
        [DataType(DataType.Text)]
        [Display(ResourceType = typeof(Resources.Models.Account.NewAccountViewModel), Name = "MiddleNameDisplay")]
        public string MiddleName { get; set; }

        [StringLength(50, ErrorMessageResourceType = typeof(Resources.Models.Account.NewAccountViewModel), ErrorMessageResourceName = "LastNameStringLength")]
        [Display(ResourceType = typeof(Resources.Models.Account.NewAccountViewModel), Name = "LastNameDisplay")]
        [DataType(DataType.Text)]
        [Required(ErrorMessageResourceType = typeof(Resources.Models.Account.NewAccountViewModel), ErrorMessageResourceName = "LastNameRequired")]
        public string LastName { get; set; }

        /// <summary>
        /// EmailAddress and StringLength accept a null value, so an empty field is caught only by
        /// Required and shows EmailRequired.
        /// </summary>
        [StringLength(200, ErrorMessageResourceType = typeof(Resources.Models.Account.NewAccountViewModel), ErrorMessageResourceName = "EmailStringLength")]
        [EmailAddress(ErrorMessageResourceType = typeof(Resources.Models.Account.NewAccountViewModel), ErrorMessageResourceName = "EmailInvalid")]
        [Display(ResourceType = typeof(Resources.Models.Account.NewAccountViewModel), Name = "EmailDisplay")]
        [Required(ErrorMessageResourceType = typeof(Resources.Models.Account.NewAccountViewModel), ErrorMessageResourceName = "EmailRequired")]
        public string Email { get; set; }

        //Login infos
        [DataType(DataType.Password)]
        [StringLength(200, MinimumLength = 5, ErrorMessageResourceType = typeof(Resources.Models.Account.NewAccountViewModel), ErrorMessageResourceName = "PasswordStringLength")]
        [Display(ResourceType = typeof(Resources.Models.Account.NewAccountViewModel), Name = "PasswordDisplay")]
        [Required(ErrorMessageResourceType = typeof(Resources.Models.Account.NewAccountViewModel), ErrorMessageResourceName = "PasswordRequired")]
        public string Password { get; set; }

        /// <summary>
        /// Compare checks for an exact match with Password, so a confirmation that differs only in
        /// letter case still fails with PasswordConfirmationInvalid.
        /// </summary>
        [DataType(DataType.Password)]
        [Display(ResourceType = typeof(Resources.Models.Account.NewAccountViewModel), Name = "PasswordConfirmationDisplay")]
        [Required(ErrorMessageResourceType = typeof(Resources.Models.Account.NewAccountViewModel), ErrorMessageResourceName = "PasswordConfirmationRequired")]
        [System.ComponentModel.DataAnnotations.Compare("Password", ErrorMessageResourceType = typeof(Resources.Models.Account.NewAccountViewModel), ErrorMessageResourceName = "PasswordConfirmationInvalid")]
        public string PasswordConfirmation { get; set; }

        public IEnumerable<SelectListItem> AvailablePasswordQuestions
        {
            // This getter assigns through the property setter and AvailableGenders assigns the
            // field directly; both store the empty sequence.
            get { return _availablePasswordQuestions ?? (AvailablePasswordQuestions = Enumerable.Empty<SelectListItem>()); }
            set { _availablePasswordQuestions = value; }
        }

        //Birthdate
        [DataType(DataType.Date)]
        [Display(ResourceType = typeof(Resources.Models.Account.NewAccountViewModel), Name = "BirthDateDisplay")]
        public DateTimeOffset? BirthDate { get; set; }

        /// <summary>
        /// Bound as a plain flag with no validation; a missing form value leaves it false.
        /// </summary>
        [Display(ResourceType = typeof(Resources.Models.Account.NewAccountViewModel), Name = "RememberMeDisplay")]
        public bool RememberMe { get; set; }

        //Reset password infos
        [Required(ErrorMessageResourceType = typeof(Resources.Models.Account.NewAccountViewModel), ErrorMessageResourceName = "PasswordQuestionRequired")]
        [Display(ResourceType = typeof(Resources.Models.Account.NewAccountViewModel), Name = "PasswordQuestionDisplay")]
        public string PasswordQuestion { get; set; }

        /// <summary>
        /// The answer is required and limited to 200 characters. PasswordQuestion above it has no
        /// length limit.
        /// </summary>
        [StringLength(200, ErrorMessageResourceType = typeof(Resources.Models.Account.NewAccountViewModel), ErrorMessageResourceName = "PasswordAnswerStringLength")]
        [DataType(DataType.Text)]
        [Display(ResourceType = typeof(Resources.Models.Account.NewAccountViewModel), Name = "PasswordAnswerDisplay")]
        [Required(ErrorMessageResourceType = typeof(Resources.Models.Account.NewAccountViewModel), ErrorMessageResourceName = "PasswordAnswerRequired")]
        public string PasswordAnswer { get; set; }

        /// <summary>
        /// Yields at most one result. Errors found by the attributes come from data annotations,
        /// not from this method.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // GetUserNameByEmail returns the user name already linked to Email. Any non-empty name
            // means the address is taken.
            if (!string.IsNullOrEmpty(Membership.GetUserNameByEmail(Email)))
            {
                // Keyed to "Email" so the EmailUsed message appears beside the email field and not
                // only in the form-level summary.
                yield return new ValidationResult(Resources.Models.Account.NewAccountViewModel.EmailUsed, new[] { "Email" });
            }
        }
    }
}
