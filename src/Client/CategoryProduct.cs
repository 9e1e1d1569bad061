/*
 * Links a category to a product with an int Order, holding both Guid keys and the Category and
 * BaseProduct objects. Product is typed BaseProduct, so any subclass instance fits there.
 */
using System;


namespace Melreza.WebStore.Client
{
	public class CategoryProduct
	{
		private Guid _categoryId;
		public virtual Guid CategoryId { 
			get { return _categoryId; }
			set { _categoryId = value; }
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

		private Category _category;
		public virtual Category Category { 
			get { return _category; }
			set { _category = value; }
		}

		private BaseProduct _product;
		public virtual BaseProduct Product { 
			get { return _product; }
			set { _product = value; }
		}
	}
}
