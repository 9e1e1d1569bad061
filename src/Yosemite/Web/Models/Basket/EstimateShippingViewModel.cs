/*
 * Carries a shipping estimate form for one order subset: the user picks a country, optionally a
 * region and zip code, and once rates have been fetched must also choose one rate by its code.
 * Attribute validation covers the country and region, while Validate adds the rule that a rate
 * code is required only after ShippingRatesRetrieved is set, so the same model validates both the
 * lookup step and the selection step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web.Mvc;
using Melreza.WebStore.Yosemite.Web.Runtime.Web.Mvc;
using EstimateShippingResources = Melreza.WebStore.Yosemite.Web.Resources.Models.Basket.EstimateShippingViewModel;

namespace Melreza.WebStore.Yosemite.Web.Models.Basket
{
	public class EstimateShippingViewModel : IValidatableObject
	{
		public class ShippingRateViewModel
		{
			public string Code { get; set; }
			public string CarrierName { get; set; }
			public string Description { get; set; }
			public decimal ShippingCost { get; set; }
			public Shared.ImageViewModel CarrierLogo { get; set; }
		}
		private IEnumerable<SelectListItem> _availableCountries;

		private IEnumerable<ShippingRateViewModel> _shippingRates;
		public Guid OrderSubSetId { get; set; }
		public bool ShippingRatesRetrieved { get; set; }
		public int? PreviousCountryId { get; set; }
		public string CountryName { get; set; }
		public string RegionName { get; set; }

		[RegionValidator]
		[Display(ResourceType = typeof(EstimateShippingResources), Name = "RegionDisplay")]
		public Guid? RegionId { get; set; }

		[Display(ResourceType = typeof(EstimateShippingResources), Name = "ZipCodeDisplay")]
		public string ZipCode { get; set; }

		/// <summary>
		/// Nullable so that an unselected country binds as null and fails Required instead of
		/// defaulting to 0.
		/// </summary>
		[Required(ErrorMessageResourceType = typeof(EstimateShippingResources), ErrorMessageResourceName = "CountryRequired")]
		[Display(ResourceType = typeof(EstimateShippingResources), Name = "CountryDisplay")]
		public int? CountryId { get; set; }

		public string Code { get; set; }
		public IEnumerable<SelectListItem> AvailableCountries
		{
			get
			{
				if (_availableCountries == null)
				{
					AvailableCountries = Enumerable.Empty<SelectListItem>();
				}
				return _availableCountries;
			}
			set
			{
				_availableCountries = value;
			}
		}
		public IEnumerable<ShippingRateViewModel> ShippingRates
		{
			get
			{
				if (_shippingRates == null)
				{
					ShippingRates = Enumerable.Empty<ShippingRateViewModel>();
				}
				return _shippingRates;
			}
			set
			{
				_shippingRates = value;
			}
		}

		/// <summary>
		/// Yields one error bound to the "Code" member when rates were retrieved but Code is null
		/// or empty; with ShippingRatesRetrieved false nothing is reported even if Code is empty.
		/// </summary>
		public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
		{
			if (ShippingRatesRetrieved && string.IsNullOrEmpty(Code))
			{
				yield return new ValidationResult(EstimateShippingResources.ShippingRateValueRequired, new[] { "Code" });
			}
		}
	}
}
