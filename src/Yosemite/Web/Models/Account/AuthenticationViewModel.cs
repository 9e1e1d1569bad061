/*
 * Login form model whose attributes drive MVC validation and labels, with every message and label
 * taken from the AuthenticationViewModel resources.
 */
namespace Melreza.WebStore.Yosemite.Web.Models.Account
{
    using System.ComponentModel.DataAnnotations;
    using Resources = Melreza.WebStore.Yosemite.Web.Resources.Models.Account;

    public class AuthenticationViewModel
    {
        #region Properties
        /// <summary>
        /// Carries no validation attribute, so any value, including null, passes model validation.
        /// </summary>
        public string ReturnUrl { get; set; }

        /// <summary>
        /// EmailAddress treats an empty value as valid, so an empty field reports only
        /// EmailRequired, while a malformed one reports EmailInvalid.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(Resources.AuthenticationViewModel), ErrorMessageResourceName = "EmailRequired")]
        [EmailAddress(ErrorMessageResourceType = typeof(Resources.AuthenticationViewModel), ErrorMessageResourceName = "EmailInvalid", ErrorMessage = null)]
        [Display(ResourceType = typeof(Resources.AuthenticationViewModel), Name = "EmailDisplay")]
        public string Email { get; set; }

        /// <summary>
        /// DataType.Password makes the default editor render a masked input; Required is the only
        /// rule.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(Resources.AuthenticationViewModel), ErrorMessageResourceName = "PasswordRequired")]
        [Display(ResourceType = typeof(Resources.AuthenticationViewModel), Name = "PasswordDisplay")]
        [DataType(DataType.Password)]
        public string Password { get; set; }

        [Display(ResourceType = typeof(Resources.AuthenticationViewModel), Name = "RememberMeDisplay")]
        public bool RememberMe { get; set; }
        #endregion Properties
    }
}
