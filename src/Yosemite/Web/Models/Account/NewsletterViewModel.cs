/*
 * Holds a newsletter sign-up: a required, well-formed email plus flags a view uses for
 * registration and sign-in state.
 */
using System.ComponentModel.DataAnnotations;

namespace Melreza.WebStore.Yosemite.Web.Models.Account
{
    public class NewsletterViewModel
    {
        public bool Registered { get; set; }
        public bool Subscribing { get; set; }
        public bool IsAuthenticated { get; set; }

        /// <summary>
        /// ErrorMessage is set to null so that only the resource type and name supply the
        /// invalid-format message.
        /// </summary>
        [EmailAddress(ErrorMessageResourceType = typeof(Resources.Models.Account.NewsletterViewModel), ErrorMessageResourceName = "EmailInvalid", ErrorMessage = null)]
        [Display(ResourceType = typeof(Resources.Models.Account.NewsletterViewModel), Name = "EmailDisplay")]
        [Required(ErrorMessageResourceType = typeof(Resources.Models.Account.NewsletterViewModel), ErrorMessageResourceName = "EmailRequired")]
        public string Email { get; set; }
    }
}
