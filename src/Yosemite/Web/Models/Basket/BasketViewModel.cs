/*
 * Holds the data for rendering a basket: the basket owns a sequence of order subsets, each subset
 * owns its line items, and each line item carries its own product details and discount labels.
 * Every collection property is lazily defaulted, so a view can enumerate Discounts, PromoCodes,
 * OrderSubSets, LineItems or ProductDetails without null checks even if the code building the
 * model never assigned them. The only computed member is the subset's IsValid flag; every amount
 * is stored as given and never recomputed from the line items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web.Mvc;

namespace Melreza.WebStore.Yosemite.Web.Models.Basket
{
	public class BasketViewModel
	{
		public class ProductDetailViewModel
		{
			public string Name { get; set; }
			public string Value { get; set; }
		}

		public class LineItemViewModel
		{
			/// <summary>
			/// Backing field for Discounts; null until the property is assigned or first read.
			/// </summary>
			private IEnumerable<string> _discounts;

			private IEnumerable<ProductDetailViewModel> _productDetails;
			public string SKU { get; set; }
			public string Name { get; set; }
			public string BrandCode { get; set; }
			public bool IsGift { get; set; }
			public int Quantity { get; set; }
			public string CatalogCode { get; set; }
			public Shared.ImageViewModel Image { get; set; }
			public decimal UnitPrice { get; set; }
			public bool IsVariant { get; set; }
			public decimal LineItemTotal { get; set; }
			public Guid? ProductId { get; set; }
			public decimal? Saving { get; set; }
			public decimal? CutPrice { get; set; }
			/// <summary>
			/// Never returns null: a null field, including one set explicitly to null, is replaced
			/// with an empty sequence on the next read, and that empty sequence is then kept.
			/// </summary>
			public IEnumerable<string> Discounts
			{
				get
				{
					if (_discounts == null)
					{
						_discounts = Enumerable.Empty<string>();
					}
					return _discounts;
				}
				set
				{
					_discounts = value;
				}
			}

			public IEnumerable<ProductDetailViewModel> ProductDetails
			{
				get
				{
					if (_productDetails == null)
					{
						ProductDetails = Enumerable.Empty<ProductDetailViewModel>();
					}
					return _productDetails;
				}
				set
				{
					_productDetails = value;
				}
			}
		}

		public class OrderSubSetViewModel
		{
			private IEnumerable<string> _discounts;
			private IEnumerable<LineItemViewModel> _lineItems;

			public bool IsVirtual { get; set; }
			public Guid OrderSubsetId { get; set; }
			public string CarrierName { get; set; }
			public string WarehouseName { get; set; }
			public decimal ShippingCost { get; set; }
			public decimal ShippingTax { get; set; }
			public decimal LineItemsTotal { get; set; }
			public Shared.ImageViewModel CarrierLogo { get; set; }
			public string ShippingRateDescription { get; set; }
			public IEnumerable<string> Discounts
			{
				get
				{
					if (_discounts == null)
					{
						Discounts = Enumerable.Empty<string>();
					}
					return _discounts;
				}
				set
				{
					_discounts = value;
				}
			}
			/// <summary>
			/// True for a virtual subset whatever its shipping fields hold; otherwise both
			/// CarrierName and WarehouseName must be non-empty, so IsVirtual false with CarrierName
			/// "X" and WarehouseName "" gives false.
			/// </summary>
			public bool IsValid { get { return IsVirtual || (!string.IsNullOrEmpty(CarrierName) && !string.IsNullOrEmpty(WarehouseName)); } }
			public IEnumerable<LineItemViewModel> LineItems
			{
				get
				{
					if (_lineItems == null)
					{
						LineItems = Enumerable.Empty<LineItemViewModel>();
					}
					return _lineItems;
				}
				set
				{
					_lineItems = value;
				}
			}
		}

		private IEnumerable<string> _discounts;
		private IEnumerable<string> _promoCodes;
		private IEnumerable<OrderSubSetViewModel> _orderSubSets;
		public decimal Taxes { get; set; }
		public decimal Total { get; set; }
		public decimal TotalTaxIncluded { get; set; }
		public string PromoCode { get; set; }
		public bool OnlyMobile { get; set; }

		public bool IsEditable { get; set; }

		public bool DisplayTax { get; set; }

		public IEnumerable<string> Discounts
		{
			get
			{
				if (_discounts == null)
				{
					Discounts = Enumerable.Empty<string>();
				}
				return _discounts;
			}
			set
			{
				_discounts = value;
			}
		}
		/// <summary>
		/// Assigning null here does not stick: the getter swaps it for an empty sequence, so views
		/// can always iterate the subsets.
		/// </summary>
		public IEnumerable<OrderSubSetViewModel> OrderSubSets
		{
			get
			{
				if (_orderSubSets == null)
				{
					OrderSubSets = Enumerable.Empty<OrderSubSetViewModel>();
				}
				return _orderSubSets;
			}
			set
			{
				_orderSubSets = value;
			}
		}

		public IEnumerable<string> PromoCodes
		{
			get
			{
				if (_promoCodes == null)
				{
					PromoCodes = Enumerable.Empty<string>();
				}
				return _promoCodes;
			}
			set
			{
				_promoCodes = value;
			}
		}
	}
}
