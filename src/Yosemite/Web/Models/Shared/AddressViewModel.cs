/*
 * Form model for one postal address, carrying the entered fields, the select lists the form draws
 * from, and flags that switch on extra checks. Attribute rules (required fields, length caps,
 * e-mail format) give per-field errors. Validate adds the rules that depend on RequiresName and
 * RequiresEmail, including a name check against the addresses stored on the signed-in member's
 * profile. A nested ShippingAddress of the same type lets one instance carry a second address
 * alongside this one, and AddressId decides whether the address is treated as new.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web.Mvc;
using System.Web.Security;
using Melreza.WebStore.Client.Web.Security;
using Melreza.WebStore.Yosemite.Web.Runtime.Web.Mvc;

namespace Melreza.WebStore.Yosemite.Web.Models.Shared
{
    public class AddressViewModel : IValidatableObject
    {
        /// <summary>
        /// Backing fields stay null until assigned; the getters below replace null with an empty
        /// sequence.
        /// </summary>
        private IEnumerable<SelectListItem> _availableGenders;

        private IEnumerable<SelectListItem> _availableCountries;

        /// <summary>
        /// Reading while unset stores Enumerable.Empty through the setter and returns it, so a view
        /// can enumerate the list without a null check; assigning null later just brings the empty
        /// sequence back on the next read.
        /// </summary>
        public IEnumerable<SelectListItem> AvailableGenders
        {
            get
            {
                if (this._availableGenders == null)
                {
                    this.AvailableGenders = Enumerable.Empty<SelectListItem>();
                }

                return this._availableGenders;
            }

            set
            {
                this._availableGenders = value;
            }
        }

        /// <summary>
        /// Same lazy empty default as AvailableGenders.
        /// </summary>
        public IEnumerable<SelectListItem> AvailableCountries
        {
            get
            {
                if (this._availableCountries == null)
                {
                    this.AvailableCountries = Enumerable.Empty<SelectListItem>();
                }

                return this._availableCountries;
            }

            set
            {
                this._availableCountries = value;
            }
        }

        /// <summary>
        /// The URL, edit-mode and name fields below carry no validation attributes, so whatever is
        /// bound to them passes validation unchanged.
        /// </summary>
        public string TrackUrl { get; set; }

        public bool EditMode { get; set; }

        public string RegionName { get; set; }

        public string CountryName { get; set; }

        public string TrackBackUrl { get; set; }

        /// <summary>
        /// When set, Validate makes Name mandatory and unique among the member's saved addresses;
        /// Name has no Required attribute, so without this flag an empty name is accepted.
        /// </summary>
        public bool RequiresName { get; set; }

        /// <summary>
        /// When set, Validate rejects a null or empty Email; otherwise Email is optional and is
        /// checked only for length and format.
        /// </summary>
        public bool RequiresEmail { get; set; }

        #region Data

        /// <summary>
        /// Null for an address not yet stored; the uniqueness check in Validate also uses it so
        /// that an address is not compared with itself.
        /// </summary>
        public Guid? AddressId { get; set; }

        /// <summary>
        /// True exactly when AddressId has no value, e.g. null gives true and any Guid gives false.
        /// </summary>
        public bool IsNew 
        {
            get
            {
                return !this.AddressId.HasValue;
            }
        }

        public bool IsShippingAddress { get; set; }

        /// <summary>
        /// Gets or sets the shipping address.
        /// </summary>
        /// <value>
        /// The shipping address.
        /// </value>
        public AddressViewModel ShippingAddress { get; set; }

        /// <summary>
        /// The label comes from the resource key; the flag itself has no validation.
        /// </summary>
        [Display(ResourceType = typeof(Resources.Models.Shared.AddressViewModel), Name = "BillingAddressIsTheSameDisplay")]
        public bool BillingAddressIsTheSame { get; set; }

        /// <summary>
        /// Nullable so an unselected gender binds as null and Required can fail; on a plain byte
        /// the default 0 would always satisfy Required.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(Resources.Models.Shared.AddressViewModel), ErrorMessageResourceName="GenderRequired")]
        [Display(ResourceType = typeof(Resources.Models.Shared.AddressViewModel), Name = "GenderDisplay")]
        public byte? GenderId { get; set; }

        /// <summary>
        /// Capped at 50 characters here; whether it is required is decided in Validate by
        /// RequiresName.
        /// </summary>
        [Display(ResourceType = typeof(Resources.Models.Shared.AddressViewModel), Name = "NameDisplay")]
        [StringLength(50, ErrorMessageResourceType = typeof(Resources.Models.Shared.AddressViewModel), ErrorMessageResourceName = "NameStringLength")]
        [DataType(DataType.Text)]
        public string Name { get; set; }

        /// <summary>
        /// Up to 200 characters and must look like an e-mail address; a null value passes both
        /// attributes, leaving the required check to Validate.
        /// </summary>
        [StringLength(200, ErrorMessageResourceType = typeof(Resources.Models.Shared.AddressViewModel), ErrorMessageResourceName = "EmailStringLength")]
        [EmailAddress(ErrorMessageResourceType = typeof(Resources.Models.Shared.AddressViewModel), ErrorMessageResourceName = "EmailInvalid")]
        [Display(ResourceType = typeof(Resources.Models.Shared.AddressViewModel), Name = "EmailDisplay")]
        public string Email { get; set; }

        /// <summary>
        /// The required text fields (FirstName, LastName, Line1, City, ZipCode) and the optional
        /// ones around them are each capped at 50 characters, with messages looked up by name in
        /// the address resources.
        /// </summary>
        [DataType(DataType.Text)]
        [Required(ErrorMessageResourceType = typeof(Resources.Models.Shared.AddressViewModel), ErrorMessageResourceName = "FirstNameRequired")]
        [StringLength(50, ErrorMessageResourceType = typeof(Resources.Models.Shared.AddressViewModel), ErrorMessageResourceName = "FirstNameStringLength")]
        [Display(ResourceType = typeof(Resources.Models.Shared.AddressViewModel), Name = "FirstNameDisplay")]
        public string FirstName { get; set; }

        [DataType(DataType.Text)]
        [Display(ResourceType = typeof(Resources.Models.Shared.AddressViewModel), Name = "MiddleNameDisplay")]
        [StringLength(50, ErrorMessageResourceType = typeof(Resources.Models.Shared.AddressViewModel), ErrorMessageResourceName = "MiddleNameStringLength")]
        public string MiddleName { get; set; }

        [Required(ErrorMessageResourceType = typeof(Resources.Models.Shared.AddressViewModel), ErrorMessageResourceName = "LastNameRequired")]
        [StringLength(50, ErrorMessageResourceType = typeof(Resources.Models.Shared.AddressViewModel), ErrorMessageResourceName = "LastNameStringLength")]
        [DataType(DataType.Text)]
        [Display(ResourceType = typeof(Resources.Models.Shared.AddressViewModel), Name = "LastNameDisplay")]
        public string LastName { get; set; }

        [StringLength(50, ErrorMessageResourceType = typeof(Resources.Models.Shared.AddressViewModel), ErrorMessageResourceName = "CompanyStringLength")]
        [DataType(DataType.Text)]
        [Display(ResourceType = typeof(Resources.Models.Shared.AddressViewModel), Name = "CompanyDisplay")]
        public string Company { get; set; }

        [Required(ErrorMessageResourceType = typeof(Resources.Models.Shared.AddressViewModel), ErrorMessageResourceName = "Line1Required")]
        [DataType(DataType.Text)]
        [Display(ResourceType = typeof(Resources.Models.Shared.AddressViewModel), Name = "Line1Display")]
        [StringLength(50, ErrorMessageResourceType = typeof(Resources.Models.Shared.AddressViewModel), ErrorMessageResourceName = "Line1StringLength")]
        public string Line1 { get; set; }

        [DataType(DataType.Text)]
        [Display(ResourceType = typeof(Resources.Models.Shared.AddressViewModel), Name = "Line2Display")]
        [StringLength(50, ErrorMessageResourceType = typeof(Resources.Models.Shared.AddressViewModel), ErrorMessageResourceName = "Line2StringLength")]
        public string Line2 { get; set; }

        [DataType(DataType.Text)]
        [Display(ResourceType = typeof(Resources.Models.Shared.AddressViewModel), Name = "Line3Display")]
        [StringLength(50, ErrorMessageResourceType = typeof(Resources.Models.Shared.AddressViewModel), ErrorMessageResourceName = "Line3StringLength")]
        public string Line3 { get; set; }

        [DataType(DataType.Text)]
        [Display(ResourceType = typeof(Resources.Models.Shared.AddressViewModel), Name = "DigiCodeDisplay")]
        [StringLength(50, ErrorMessageResourceType = typeof(Resources.Models.Shared.AddressViewModel), ErrorMessageResourceName = "DigiCodeStringLength")]
        public string DigiCode { get; set; }

        [StringLength(50, ErrorMessageResourceType = typeof(Resources.Models.Shared.AddressViewModel), ErrorMessageResourceName = "FloorStringLength")]
        [DataType(DataType.Text)]
        [Display(ResourceType = typeof(Resources.Models.Shared.AddressViewModel), Name = "FloorDisplay")]
        public string Floor { get; set; }

        [Display(ResourceType = typeof(Resources.Models.Shared.AddressViewModel), Name = "CityDisplay")]
        [Required(ErrorMessageResourceType = typeof(Resources.Models.Shared.AddressViewModel), ErrorMessageResourceName = "CityRequired")]
        [StringLength(50, ErrorMessageResourceType = typeof(Resources.Models.Shared.AddressViewModel), ErrorMessageResourceName = "CityStringLength")]
        [DataType(DataType.Text)]
        public string City { get; set; }

        [Display(ResourceType = typeof(Resources.Models.Shared.AddressViewModel), Name = "ZipCodeDisplay")]
        [StringLength(50, ErrorMessageResourceType = typeof(Resources.Models.Shared.AddressViewModel), ErrorMessageResourceName = "ZipCodeStringLength")]
        [Required(ErrorMessageResourceType = typeof(Resources.Models.Shared.AddressViewModel), ErrorMessageResourceName = "ZipCodeRequired")]
        [DataType(DataType.PostalCode)]
        public string ZipCode { get; set; }

        /// <summary>
        /// Nullable for the same reason as GenderId, so an unselected country fails Required
        /// instead of binding to 0.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(Resources.Models.Shared.AddressViewModel), ErrorMessageResourceName = "CountryIdRequired")]
        [Display(ResourceType = typeof(Resources.Models.Shared.AddressViewModel), Name = "CountryIdDisplay")]
        public int? CountryId { get; set; }

        /// <summary>
        /// Checked only by RegionValidator; it carries no Required attribute of its own.
        /// </summary>
        [Display(ResourceType = typeof(Resources.Models.Shared.AddressViewModel), Name = "RegionIdDisplay")]
        [RegionValidator]
        public Guid? RegionId { get; set; }

        [DataType(DataType.PhoneNumber)]
        [Display(ResourceType = typeof(Resources.Models.Shared.AddressViewModel), Name = "PhoneNumberDisplay")]
        [StringLength(50, ErrorMessageResourceType = typeof(Resources.Models.Shared.AddressViewModel), ErrorMessageResourceName = "PhoneNumberStringLength")]
        public string PhoneNumber { get; set; }

        [Display(ResourceType = typeof(Resources.Models.Shared.AddressViewModel), Name = "MobileNumberDisplay")]
        [StringLength(50, ErrorMessageResourceType = typeof(Resources.Models.Shared.AddressViewModel), ErrorMessageResourceName = "MobileNumberStringLength")]
        [DataType(DataType.PhoneNumber)]
        public string MobileNumber { get; set; }

        [Display(ResourceType = typeof(Resources.Models.Shared.AddressViewModel), Name = "FaxNumberDisplay")]
        [DataType(DataType.PhoneNumber)]
        [StringLength(50, ErrorMessageResourceType = typeof(Resources.Models.Shared.AddressViewModel), ErrorMessageResourceName = "FaxNumberStringLength")]
        public string FaxNumber { get; set; }
        #endregion

        /// <summary>
        /// Iterator method: nothing runs, including the membership lookup, until the results are
        /// enumerated, and each failed rule yields one error tied to its property name. The checks
        /// are independent, so one call can yield several errors for Name.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // String.IsNullOrEmpty treats a whitespace-only name as present, e.g. " " passes this
            // check.
            if (RequiresName && String.IsNullOrEmpty(Name))
            {
                yield return new ValidationResult(Resources.Models.Shared.AddressViewModel.NameRequired, new[] { "Name" });
            }

            // Casts the current membership user to WebStoreMembershipUser and scans its profile's
            // addresses, skipping the one whose AddressId equals this one, so editing an address
            // does not clash with its own stored name. Names are compared ordinally ignoring case,
            // e.g. "Home" and "HOME" clash. This also runs when Name is null, so a saved address
            // that also has a null name counts as a duplicate.
            if (RequiresName && ((WebStoreMembershipUser)Membership.GetUser()).Profile.Addresses.Any(a => a.AddressId != AddressId && String.Equals(a.Name, this.Name, StringComparison.OrdinalIgnoreCase)))
            {
                yield return new ValidationResult(Resources.Models.Shared.AddressViewModel.NameUnique, new[] { "Name" });
            }

            // Uses the same null-or-empty test as Name, so whitespace counts as a value.
            if (RequiresEmail && String.IsNullOrEmpty(this.Email))
            {
                yield return new ValidationResult(Resources.Models.Shared.AddressViewModel.EmailRequired, new[] { "Email" });
            }
        }
    }
}
