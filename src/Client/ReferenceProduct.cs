/*
 * Adds the fields of a sellable product to BaseProduct: a SKU, optional start and end dates,
 * bundle memberships, and a list of prices with one price picked out both by id and by object. All
 * members are plain virtual properties with no validation.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Melreza.WebStore.Client
{
	public class ReferenceProduct : BaseProduct
	{
		private string _sKU;
		/// <summary>
		/// StartDate and EndDate are nullable and unchecked, so a missing bound, or an end date
		/// before the start date, is accepted as given.
		/// </summary>
		private Nullable<DateTimeOffset> _startDate;
		private Nullable<DateTimeOffset> _endDate;
		/// <summary>
		/// This id and PriceWithLowerQuantity are stored separately, and nothing checks that the
		/// chosen price is one of Prices.
		/// </summary>
		private Nullable<System.Guid> _priceIdWithLowerQuantity;
		private IEnumerable<BundleItem> _bundlingItems; 
		private IEnumerable<Price> _prices; 
		private Price _priceWithLowerQuantity; 
		
		public virtual string SKU
		{
			get
			{
				return _sKU; 
			}

			set {
			_sKU = value;
			}
		} 

		public virtual Nullable<DateTimeOffset> StartDate
		{
			get
			{
				return _startDate; 
			}

			set {
			_startDate = value;
			}
		} 

		public virtual Nullable<DateTimeOffset> EndDate
		{
			get
			{
				return _endDate; 
			}

			set {
			_endDate = value;
			}
		} 

		public virtual Nullable<System.Guid> PriceIdWithLowerQuantity
		{
			get
			{
				return _priceIdWithLowerQuantity; 
			}

			set {
			_priceIdWithLowerQuantity = value;
			}
		} 

		public virtual IEnumerable<BundleItem> BundlingItems
		{
			get
			{
				return _bundlingItems; 
			}

			set {
			_bundlingItems = value;
			}
		} 

		public virtual IEnumerable<Price> Prices
		{
			get
			{
				return _prices; 
			}

			set {
			_prices = value;
			}
		} 

		public virtual Price PriceWithLowerQuantity
		{
			get
			{
				return _priceWithLowerQuantity; 
			}

			set {
			_priceWithLowerQuantity = value;
			}
		} 		
	}
}
