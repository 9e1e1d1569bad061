using System.ComponentModel.DataAnnotations;
using Melreza.WebStore.Yosemite.Web.Areas.Setup.Resources.Models;

namespace Melreza.WebStore.Yosemite.Web.Areas.Setup.Models
{
    /// <remarks>
    /// The RemindPasswordViewModel class.
    /// </remarks>
    public class RemindPasswordViewModel
    {
        /// <remarks>
        /// Gets or sets the Email.
        /// </remarks>
        [Required(ErrorMessageResourceType = typeof(Resources.Models.RemindPasswordViewModel), ErrorMessageResourceName = "EmailRequiredErrorMessage")]
        [Display(Name = "EmailDisplay", ResourceType = typeof(Resources.Models.RemindPasswordViewModel))]
        [EmailAddress(ErrorMessageResourceType = typeof(Resources.Models.RemindPasswordViewModel), ErrorMessageResourceName = "EmailInvalidErrorMessage")]
        public string Email { get; set; }

        /// <remarks>
        /// Gets or sets if reminder was successfully sent.
        /// </remarks>
        public bool Success { get; set; }
    }
}
