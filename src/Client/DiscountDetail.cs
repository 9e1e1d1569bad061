/*
 * Ties a discount to a price: Guid keys for itself, the Discount and the Price, two decimal
 * amounts with and without taxes, and the linked objects. Neither amount is derived from the other
 * here; both are stored exactly as assigned.
 */
using System;


namespace Melreza.WebStore.Client
{
	public class DiscountDetail
	{
		private Guid _discountDetailId;
		public virtual Guid DiscountDetailId { 
			get { return _discountDetailId; }
			set { _discountDetailId = value; }
		}

		private Guid _discountId;
		public virtual Guid DiscountId { 
			get { return _discountId; }
			set { _discountId = value; }
		}

		private Guid _priceId;
		public virtual Guid PriceId { 
			get { return _priceId; }
			set { _priceId = value; }
		}

		private decimal _value;
		public virtual decimal Value { 
			get { return _value; }
			set { _value = value; }
		}

		private decimal _valueIncludingTaxes;
		public virtual decimal ValueIncludingTaxes { 
			get { return _valueIncludingTaxes; }
			set { _valueIncludingTaxes = value; }
		}

		private Discount _discount;
		public virtual Discount Discount { 
			get { return _discount; }
			set { _discount = value; }
		}

		private Price _price;
		public virtual Price Price { 
			get { return _price; }
			set { _price = value; }
		}
	}
}
