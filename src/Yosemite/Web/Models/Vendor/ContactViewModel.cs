/*
 * Contact form model whose attributes alone define its validation: gender, both names, e-mail and
 * message are required, and phone is optional. Error and label texts come from the vendor contact
 * resources by key.
 */
using System.ComponentModel.DataAnnotations;

namespace Melreza.WebStore.Yosemite.Web.Models.Vendor
{
    public class ContactViewModel
    {
        /// <summary>
        /// Nullable so that no selection binds as null and Required reports GenderRequired; a plain
        /// byte would default to 0 and always pass.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(Resources.Models.Vendor.ContactViewModel), ErrorMessageResourceName = "GenderRequired")]
        [Display(ResourceType = typeof(Resources.Models.Vendor.ContactViewModel), Name = "GenderDisplay")]
        public byte? GenderId { get; set; }

        /// <summary>
        /// The names, e-mail and phone are each limited to 256 characters.
        /// </summary>
        [StringLength(256, ErrorMessageResourceType = typeof(Resources.Models.Vendor.ContactViewModel), ErrorMessageResourceName = "LastNameLength")]
        [Display(ResourceType = typeof(Resources.Models.Vendor.ContactViewModel), Name = "LastNameDisplay")]
        [DataType(DataType.Text)]
        [Required(ErrorMessageResourceType = typeof(Resources.Models.Vendor.ContactViewModel), ErrorMessageResourceName = "LastNameRequired")]
        public string LastName { get; set; }

        [StringLength(256, ErrorMessageResourceType = typeof(Resources.Models.Vendor.ContactViewModel), ErrorMessageResourceName = "FirstNameLength")]
        [Display(ResourceType = typeof(Resources.Models.Vendor.ContactViewModel), Name = "FirstNameDisplay")]
        [Required(ErrorMessageResourceType = typeof(Resources.Models.Vendor.ContactViewModel), ErrorMessageResourceName = "FirstNameRequired")]
        [DataType(DataType.Text)]
        public string FirstName { get; set; }

        /// <summary>
        /// Required rejects null, empty and whitespace-only strings by default, and EmailAddress
        /// then checks the format.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(Resources.Models.Vendor.ContactViewModel), ErrorMessageResourceName = "EmailRequired")]
        [StringLength(256, ErrorMessageResourceType = typeof(Resources.Models.Vendor.ContactViewModel), ErrorMessageResourceName = "EmailLength")]
        [EmailAddress(ErrorMessageResourceType = typeof(Resources.Models.Vendor.ContactViewModel), ErrorMessageResourceName = "EmailInvalid")]
        [Display(ResourceType = typeof(Resources.Models.Vendor.ContactViewModel), Name = "EmailDisplay")]
        public string Email { get; set; }

        /// <summary>
        /// Optional; only the 256-character cap applies.
        /// </summary>
        [StringLength(256, ErrorMessageResourceType = typeof(Resources.Models.Vendor.ContactViewModel), ErrorMessageResourceName = "PhoneNumberLength")]
        [Display(ResourceType = typeof(Resources.Models.Vendor.ContactViewModel), Name = "PhoneNumberDisplay")]
        [DataType(DataType.Text)]
        public string PhoneNumber { get; set; }

        /// <summary>
        /// Required, and the only text field here with no StringLength cap.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(Resources.Models.Vendor.ContactViewModel), ErrorMessageResourceName = "MessageRequired")]
        [DataType(DataType.MultilineText)]
        [Display(ResourceType = typeof(Resources.Models.Vendor.ContactViewModel), Name = "MessageDisplay")]
        public string Message { get; set; }
    }
}
