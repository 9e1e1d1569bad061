/*
 * Model for requesting a password reset by email. It reuses the ForgotPasswordViewModel resource
 * class, so its required and invalid email messages and its label are shared with that form.
 */
namespace Melreza.WebStore.Yosemite.Web.Models.Account
{
    using System.ComponentModel.DataAnnotations;
    using Resources = Melreza.WebStore.Yosemite.Web.Resources.Models.Account;

    public class ForgotPasswordEmailViewModel
    {
        #region Properties
        [Required(ErrorMessageResourceType = typeof(Resources.ForgotPasswordViewModel), ErrorMessageResourceName = "EmailRequired")]
        [EmailAddress(ErrorMessageResourceType = typeof(Resources.ForgotPasswordViewModel), ErrorMessageResourceName = "EmailInvalid", ErrorMessage = null)]
        [Display(ResourceType = typeof(Resources.ForgotPasswordViewModel), Name = "EmailDisplay")]
        public string Email { get; set; }
        #endregion Properties
    }
}
