/*
 * Form model for a customer's personal details, with validation messages and labels from the
 * InformationViewModel resources. ReturnUrl, TrackUrl and CheckoutMode are carried without any
 * rule, next to a list of gender options.
 */
namespace Melreza.WebStore.Yosemite.Web.Models.Account
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System.Web.Mvc;
    using Resources = Melreza.WebStore.Yosemite.Web.Resources.Models.Account;

    public class InformationViewModel
    {
        #region Fields
        private IEnumerable<SelectListItem> _availableGenders;
        #endregion Fields

        #region Properties
        public string TrackUrl { get; set; }
        public string ReturnUrl { get; set; }
        public bool CheckoutMode { get; set; }

        /// <summary>
        /// The getter stores an empty sequence the first time it finds null, so a view can
        /// enumerate the gender options even when none were assigned.
        /// </summary>
        public IEnumerable<SelectListItem> AvailableGenders
        {
            get
            {
                if (_availableGenders == null)
                    _availableGenders = Enumerable.Empty<SelectListItem>();

                return _availableGenders;
            }
            set { this._availableGenders = value; }
        }

        /// <summary>
        /// GenderId is a nullable byte so that an unselected gender binds as null and fails
        /// Required; a plain byte would default to 0 and pass.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(Resources.InformationViewModel), ErrorMessageResourceName = "GenderRequired")]
        [Display(ResourceType = typeof(Resources.InformationViewModel), Name = "GenderDisplay")]
        public byte? GenderId { get; set; }

        /// <summary>
        /// StringLength caps FirstName at 50 characters: a 50-character name passes, a 51-character
        /// one reports FirstNameStringLength, and an empty one reports FirstNameRequired.
        /// </summary>
        [DataType(DataType.Text)]
        [StringLength(50, ErrorMessageResourceType = typeof(Resources.InformationViewModel), ErrorMessageResourceName = "FirstNameStringLength")]
        [Required(ErrorMessageResourceType = typeof(Resources.InformationViewModel), ErrorMessageResourceName = "FirstNameRequired")]
        [Display(ResourceType = typeof(Resources.InformationViewModel), Name = "FirstNameDisplay")]
        public string FirstName { get; set; }

        /// <summary>
        /// MiddleName has no Required attribute, so it may be left empty, but the same 50-character
        /// limit applies.
        /// </summary>
        [StringLength(50, ErrorMessageResourceType = typeof(Resources.InformationViewModel), ErrorMessageResourceName = "MiddleNameStringLength")]
        [DataType(DataType.Text)]
        [Display(ResourceType = typeof(Resources.InformationViewModel), Name = "MiddleNameDisplay")]
        public string MiddleName { get; set; }

        [DataType(DataType.Text)]
        [StringLength(50, ErrorMessageResourceType = typeof(Resources.InformationViewModel), ErrorMessageResourceName = "LastNameStringLength")]
        [Required(ErrorMessageResourceType = typeof(Resources.InformationViewModel), ErrorMessageResourceName = "LastNameRequired")]
        [Display(ResourceType = typeof(Resources.InformationViewModel), Name = "LastNameDisplay")]
        public string LastName { get; set; }

        /// <summary>
        /// Email must be present, at most 200 characters long and in email form, and each rule has
        /// its own resource message; an address of 201 characters reports EmailStringLength even if
        /// its format is valid.
        /// </summary>
        [Display(ResourceType = typeof(Resources.InformationViewModel), Name = "EmailDisplay")]
        [Required(ErrorMessageResourceType = typeof(Resources.InformationViewModel), ErrorMessageResourceName = "EmailRequired")]
        [StringLength(200, ErrorMessageResourceType = typeof(Resources.InformationViewModel), ErrorMessageResourceName = "EmailStringLength")]
        [EmailAddress(ErrorMessageResourceType = typeof(Resources.InformationViewModel), ErrorMessageResourceName = "EmailInvalid", ErrorMessage = null)]
        public string Email { get; set; }

        /// <summary>
        /// BirthDate is optional. DataType.Date asks the editor for a date-only input, but the
        /// stored value is still a DateTimeOffset with an offset.
        /// </summary>
        [DataType(DataType.Date)]
        [Display(ResourceType = typeof(Resources.InformationViewModel), Name = "BirthDateDisplay")]
        public DateTimeOffset? BirthDate { get; set; }
        #endregion Properties
    }
}
