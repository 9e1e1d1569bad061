/*
 * Carries the fields for creating a new account, each required and length-limited, with the email
 * format checked. Labels and error messages come from resources.
 */
using System.ComponentModel.DataAnnotations;

namespace Melreza.WebStore.Yosemite.Web.Areas.Setup.Models
{
    public class NewAccountViewModel
    {
        /// <summary>
        /// Required rejects null, empty and whitespace-only values, and StringLength caps the name
        /// at 50 characters.
        /// </summary>
        [Display(ResourceType = typeof(Resources.Models.NewAccountViewModel), Name = "FirstNameDisplay")]
        [Required(ErrorMessageResourceType = typeof(Resources.Models.NewAccountViewModel), ErrorMessageResourceName = "FirstNameRequiredErrorMessage")]
        [StringLength(50, ErrorMessageResourceType = typeof(Resources.Models.NewAccountViewModel), ErrorMessageResourceName = "FirstNameLengthErrorMessage")]
        public string FirstName { get; set; }

        [Display(ResourceType = typeof(Resources.Models.NewAccountViewModel), Name = "LastNameDisplay")]
        [Required(ErrorMessageResourceType = typeof(Resources.Models.NewAccountViewModel), ErrorMessageResourceName = "LastNameRequiredErrorMessage")]
        [StringLength(50, ErrorMessageResourceType = typeof(Resources.Models.NewAccountViewModel), ErrorMessageResourceName = "LastNameLengthErrorMessage")]
        public string LastName { get; set; }

        /// <summary>
        /// The address must be well-formed and at most 200 characters long.
        /// </summary>
        [EmailAddress(ErrorMessageResourceType = typeof(Resources.Models.NewAccountViewModel), ErrorMessageResourceName = "EmailInvalidErrorMessage")]
        [StringLength(200, ErrorMessageResourceType = typeof(Resources.Models.NewAccountViewModel), ErrorMessageResourceName = "EmailLengthErrorMessage")]
        [Display(ResourceType = typeof(Resources.Models.NewAccountViewModel), Name = "EmailDisplay")]
        [Required(ErrorMessageResourceType = typeof(Resources.Models.NewAccountViewModel), ErrorMessageResourceName = "EmailRequiredErrorMessage")]
        public string Email { get; set; }

        /// <summary>
        /// The password must be 5 to 100 characters, so "abcd" (4) fails and "abcde" passes.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(Resources.Models.NewAccountViewModel), ErrorMessageResourceName = "PasswordRequiredErrorMessage")]
        [Display(ResourceType = typeof(Resources.Models.NewAccountViewModel), Name = "PasswordDisplay")]
        [StringLength(100, MinimumLength = 5, ErrorMessageResourceType = typeof(Resources.Models.NewAccountViewModel), ErrorMessageResourceName = "PasswordLengthErrorMessage")]
        public string Password { get; set; }
    }
}
