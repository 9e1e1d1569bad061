/*
 * Carries the login form's email and password, both required, with the email format checked.
 */
using System.ComponentModel.DataAnnotations;

namespace Melreza.WebStore.Yosemite.Web.Areas.Setup.Models
{
    public class LoginViewModel
    {
        [Display(ResourceType = typeof(Resources.Models.LoginViewModel), Name = "EmailDisplay")]
        [Required(ErrorMessageResourceType = typeof(Resources.Models.LoginViewModel), ErrorMessageResourceName = "EmailRequiredErrorMessage")]
        [EmailAddress(ErrorMessageResourceType = typeof(Resources.Models.LoginViewModel), ErrorMessageResourceName = "EmailInvalidErrorMessage")]
        public string Email { get; set; }

        /// <summary>
        /// Only presence is checked here, with no length limits like those on account creation.
        /// </summary>
        [Display(ResourceType = typeof(Resources.Models.LoginViewModel), Name = "PasswordDisplay")]
        [Required(ErrorMessageResourceType = typeof(Resources.Models.LoginViewModel), ErrorMessageResourceName = "PasswordRequiredErrorMessage")]
        public string Password { get; set; }
    }
}
