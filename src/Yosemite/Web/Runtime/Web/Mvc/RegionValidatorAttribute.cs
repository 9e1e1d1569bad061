/*
 * Fails with the required-field message only when the region is null, the model's CountryId holds
 * an int, and the store lists regions for that country in the user's culture.
 */
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web.Mvc;
using Melreza.WebStore.Yosemite.Web.Runtime.Managers;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Web.Mvc
{
    /// <summary>
    /// Requires a region when the model's CountryId names a country that has regions.
    /// </summary>
    public class RegionValidatorAttribute : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var countryIdProperty = validationContext.ObjectType.GetProperty("CountryId");
            // Without a CountryId property, or with a null or non-int value, countryId stays empty
            // and the region is accepted.
            var countryId = countryIdProperty == null ? null : countryIdProperty.GetValue(validationContext.ObjectInstance) as int?;
            if (value != null || !countryId.HasValue)
            {
                return ValidationResult.Success;
            }

            var userContextManager = DependencyResolver.Current.GetService<IUserContextManager>();
            var storeContextManager = DependencyResolver.Current.GetService<IStoreContextManager>();
            if (!storeContextManager.GetRegions(countryId.Value, userContextManager.CultureId).Any())
            {
                return ValidationResult.Success;
            }

            // RequiredAttribute's format names the field by its display name, as for any missing
            // required value.
            return new ValidationResult(new RequiredAttribute().FormatErrorMessage(validationContext.DisplayName));
        }
    }
}
