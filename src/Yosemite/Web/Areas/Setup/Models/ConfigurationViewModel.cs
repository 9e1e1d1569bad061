/*
 * Holds the setup form's input for choosing a theme and a store, along with the option lists the
 * form shows. The validation attributes take their messages and labels from resources. The two
 * list properties never return null to a view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime;

namespace Melreza.WebStore.Yosemite.Web.Areas.Setup.Models
{
    public class ConfigurationViewModel
    {
        /// <summary>
        /// These stay null until set, or until the matching getter first replaces null with an
        /// empty sequence.
        /// </summary>
        private IEnumerable<SelectListItem> _availableStores;
        private IEnumerable<SelectListItem> _availableThemes;

        [Required(ErrorMessageResourceType = typeof(Resources.Models.ConfigurationViewModel), ErrorMessageResourceName = "ThemeRequiredErrorMessage")]
        [Display(ResourceType = typeof(Resources.Models.ConfigurationViewModel), Name = "ThemeDisplay")]
        public string Theme { get; set; }

        /// <summary>
        /// The pattern allows only digits, letters, spaces, underscores and hyphens, up to 50
        /// characters. So "my shop_1" passes and "shop!" fails. The field is not required, so these
        /// checks accept null or an empty string.
        /// </summary>
        [StringLength(50, ErrorMessageResourceType = typeof(Resources.Models.ConfigurationViewModel), ErrorMessageResourceName = "SellerLengthErrorMessage")]
        [RegularExpression(@"^[0-9 a-z A-Z _ -]+$", ErrorMessageResourceType = typeof(Resources.Models.ConfigurationViewModel), ErrorMessageResourceName = "SellerInvalidErrorMessage")]
        [Display(ResourceType = typeof(Resources.Models.ConfigurationViewModel), Name = "SellerDisplay")]
        public string Seller { get; set; }

        /// <summary>
        /// These are the same length and character rules as Seller, so a value such as "new-store
        /// 2" passes.
        /// </summary>
        [StringLength(50, ErrorMessageResourceType = typeof(Resources.Models.ConfigurationViewModel), ErrorMessageResourceName = "NewStoreLengthErrorMessage")]
        [Display(ResourceType = typeof(Resources.Models.ConfigurationViewModel), Name = "NewStoreDisplay")]
        [RegularExpression(@"^[0-9 a-z A-Z _ -]+$", ErrorMessageResourceType = typeof(Resources.Models.ConfigurationViewModel), ErrorMessageResourceName = "NewStoreInvalidErrorMessage")]
        public string NewStore { get; set; }

        [Display(ResourceType = typeof(Resources.Models.ConfigurationViewModel), Name = "StoreIdDisplay")]
        public Guid? StoreId { get; set; }

        [HiddenInput(DisplayValue = false)]
        public bool SellerExists { get; set; }

        [Display(ResourceType = typeof(Resources.Models.ConfigurationViewModel), Name = "SampleCustomersAndOrdersDisplay")]
        public bool SampleCustomersAndOrders { get; set; }

        [Display(ResourceType = typeof(Resources.Models.ConfigurationViewModel), Name = "ConfigurationDisplay")]
        public StoreConfiguration? Configuration { get; set; }

        public IEnumerable<SelectListItem> AvailableStores
        {
            // On a null backing field, this assigns an empty sequence through the setter and
            // returns it. If the list was explicitly set to null, the next read yields an empty
            // list instead of null.
            get { return _availableStores ?? (AvailableStores = Enumerable.Empty<SelectListItem>()); }
            set { _availableStores = value; }
        }

        public IEnumerable<SelectListItem> AvailableThemes
        {
            get { return _availableThemes ?? (AvailableThemes = Enumerable.Empty<SelectListItem>()); }
            set { _availableThemes = value; }
        }
    }
}
