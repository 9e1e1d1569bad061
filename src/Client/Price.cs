/*
 * Holds one price row for a product in a currency at a given quantity, with many decimal amounts:
 * base sale price, discount, taxes and their combinations, optional cut prices, and per-discount
 * and per-tax detail collections. Every amount is a separate stored field, and no property
 * computes one from another. As a result, the class does not enforce, for example, that
 * SalePriceIncludingTaxes equals SalePrice plus Taxes.
 */
using System;
using System.Collections.Generic;


namespace Melreza.WebStore.Client
{
	public class Price
	{
		private Guid _priceId;
		public virtual Guid PriceId { 
			get { return _priceId; }
			set { _priceId = value; }
		}

		private Guid _productId;
		public virtual Guid ProductId { 
			get { return _productId; }
			set { _productId = value; }
		}

		private int _currencyId;
		public virtual int CurrencyId { 
			get { return _currencyId; }
			set { _currencyId = value; }
		}

		/// <summary>
		/// Quantity is an int with no lower bound checked here, so zero or negative values are kept
		/// as given.
		/// </summary>
		private int _quantity;
		public virtual int Quantity { 
			get { return _quantity; }
			set { _quantity = value; }
		}

		private decimal _salePrice;
		public virtual decimal SalePrice { 
			get { return _salePrice; }
			set { _salePrice = value; }
		}

		private decimal _discount;
		public virtual decimal Discount { 
			get { return _discount; }
			set { _discount = value; }
		}

		private decimal _discountIncludingTaxes;
		public virtual decimal DiscountIncludingTaxes { 
			get { return _discountIncludingTaxes; }
			set { _discountIncludingTaxes = value; }
		}

		private decimal _taxes;
		public virtual decimal Taxes { 
			get { return _taxes; }
			set { _taxes = value; }
		}

		private decimal _taxesConsideringDiscount;
		public virtual decimal TaxesConsideringDiscount { 
			get { return _taxesConsideringDiscount; }
			set { _taxesConsideringDiscount = value; }
		}

		private decimal _salePriceIncludingDiscount;
		public virtual decimal SalePriceIncludingDiscount { 
			get { return _salePriceIncludingDiscount; }
			set { _salePriceIncludingDiscount = value; }
		}

		private decimal _salePriceIncludingTaxes;
		public virtual decimal SalePriceIncludingTaxes { 
			get { return _salePriceIncludingTaxes; }
			set { _salePriceIncludingTaxes = value; }
		}

		private decimal _salePriceIncludingDiscountAndTaxes;
		public virtual decimal SalePriceIncludingDiscountAndTaxes { 
			get { return _salePriceIncludingDiscountAndTaxes; }
			set { _salePriceIncludingDiscountAndTaxes = value; }
		}

		/// <summary>
		/// Nullable, so null means no cut price is set; CutPrice and CutPriceIncludingTaxes are
		/// independent and may be null apart.
		/// </summary>
		private decimal? _cutPrice;
		public virtual decimal? CutPrice { 
			get { return _cutPrice; }
			set { _cutPrice = value; }
		}

		private decimal? _cutPriceIncludingTaxes;
		public virtual decimal? CutPriceIncludingTaxes { 
			get { return _cutPriceIncludingTaxes; }
			set { _cutPriceIncludingTaxes = value; }
		}

		/// <summary>
		/// Detail collections are null until assigned; nothing checks that their amounts add up to
		/// Discount or Taxes.
		/// </summary>
		private IEnumerable<DiscountDetail> _discountDetails;
		public virtual IEnumerable<DiscountDetail> DiscountDetails { 
			get { return _discountDetails; }
			set { _discountDetails = value; }
		}

		/// <summary>
		/// Product is typed ReferenceProduct, narrower than the BaseProduct used by ProductLink and
		/// CategoryProduct.
		/// </summary>
		private ReferenceProduct _product;
		public virtual ReferenceProduct Product { 
			get { return _product; }
			set { _product = value; }
		}

		private IEnumerable<TaxDetail> _taxDetails;
		public virtual IEnumerable<TaxDetail> TaxDetails { 
			get { return _taxDetails; }
			set { _taxDetails = value; }
		}
	}
}
