/*
 * Links a product to another product with an int Order, keeping both Guid keys and both
 * BaseProduct objects; the cross-selling and up-selling subclasses add no members. Nothing stops
 * ProductId from equalling LinkedProductId, or the keys from disagreeing with the objects.
 */
using System;


namespace Melreza.WebStore.Client
{
	public class ProductLink
	{
		private Guid _productLinkId;
		public virtual Guid ProductLinkId { 
			get { return _productLinkId; }
			set { _productLinkId = value; }
		}

		private Guid _productId;
		public virtual Guid ProductId { 
			get { return _productId; }
			set { _productId = value; }
		}

		private int _order;
		public virtual int Order { 
			get { return _order; }
			set { _order = value; }
		}

		private Guid _linkedProductId;
		public virtual Guid LinkedProductId { 
			get { return _linkedProductId; }
			set { _linkedProductId = value; }
		}

		private BaseProduct _linkedProduct;
		public virtual BaseProduct LinkedProduct { 
			get { return _linkedProduct; }
			set { _linkedProduct = value; }
		}

		private BaseProduct _product;
		public virtual BaseProduct Product { 
			get { return _product; }
			set { _product = value; }
		}
	}
}
