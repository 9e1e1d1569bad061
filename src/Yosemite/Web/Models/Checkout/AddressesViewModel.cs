/*
 * Address selection step of checkout: the user picks a shipping and a billing address from
 * AvailableAddresses, which defaults to an empty list, and tracking URLs are carried alongside.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web.Mvc;
using AddressesResources = Melreza.WebStore.Yosemite.Web.Resources.Models.Checkout.AddressesViewModel;

namespace Melreza.WebStore.Yosemite.Web.Models.Checkout
{
	public class AddressesViewModel
	{
		private IEnumerable<SelectListItem> _availableAddresses;

		/// <summary>
		/// Both ids are nullable Guids so that an unselected address binds as null and Required
		/// rejects it; a non-null Guid, even one not in AvailableAddresses, passes this check.
		/// </summary>
		[Display(ResourceType = typeof(AddressesResources), Name = "ShippingAddressIdDisplay")]
		[Required(ErrorMessageResourceType = typeof(AddressesResources), ErrorMessageResourceName = "ShippingAddressIdRequired")]
		public Guid? ShippingAddressId { get; set; }

		[Display(ResourceType = typeof(AddressesResources), Name = "BillingAddressIdDisplay")]
		[Required(ErrorMessageResourceType = typeof(AddressesResources), ErrorMessageResourceName = "BillingAddressIdRequired")]
		public Guid? BillingAddressId { get; set; }
		public string TrackUrl { get; set; }
		public string TrackBackUrl { get; set; }
		public IEnumerable<SelectListItem> AvailableAddresses
		{
			get
			{
				if (_availableAddresses == null)
				{
					_availableAddresses = Enumerable.Empty<SelectListItem>();
				}
				return _availableAddresses;
			}
			set
			{
				_availableAddresses = value;
			}
		}
	}
}
