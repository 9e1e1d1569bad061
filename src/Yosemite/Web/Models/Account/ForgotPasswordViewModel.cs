/*
 * Form model for answering the password question. Only PasswordAnswer is validated; ReturnUrl,
 * Email and PasswordQuestion carry values through the form with no rule, so any of them may be
 * null after binding.
 */
namespace Melreza.WebStore.Yosemite.Web.Models.Account
{
    using System.ComponentModel.DataAnnotations;
    using Resources = Melreza.WebStore.Yosemite.Web.Resources.Models.Account;

    public class ForgotPasswordViewModel
    {
        #region Properties
        public string ReturnUrl { get; set; }
        public string Email { get; set; }
        public string PasswordQuestion { get; set; }

        [DataType(DataType.Text)]
        [Display(ResourceType = typeof(Resources.ForgotPasswordViewModel), Name = "PasswordAnswerDisplay")]
        [Required(ErrorMessageResourceType = typeof(Resources.ForgotPasswordViewModel), ErrorMessageResourceName = "PasswordAnswerRequired")]
        public string PasswordAnswer { get; set; }
        #endregion Properties
    }
}
