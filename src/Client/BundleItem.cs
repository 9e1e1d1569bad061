/*
 * Holds one line of a bundle as plain settable state: two Guid keys, an int quantity and order,
 * and the two linked objects. No setter checks or syncs anything, so a key and its matching object
 * can disagree unless the caller sets both.
 */
using System;


namespace Melreza.WebStore.Client
{
	public class BundleItem
	{
		private Guid _bundleProductId;
		public virtual Guid BundleProductId { 
			get { return _bundleProductId; }
			set { _bundleProductId = value; }
		}

		private Guid _bundledProductId;
		public virtual Guid BundledProductId { 
			get { return _bundledProductId; }
			set { _bundledProductId = value; }
		}

		private int _quantity;
		public virtual int Quantity { 
			get { return _quantity; }
			set { _quantity = value; }
		}

		private int _order;
		public virtual int Order { 
			get { return _order; }
			set { _order = value; }
		}

		private ReferenceProduct _bundledProduct;
		public virtual ReferenceProduct BundledProduct { 
			get { return _bundledProduct; }
			set { _bundledProduct = value; }
		}

		private BundleProduct _bundleProduct;
		public virtual BundleProduct BundleProduct { 
			get { return _bundleProduct; }
			set { _bundleProduct = value; }
		}
	}
}
