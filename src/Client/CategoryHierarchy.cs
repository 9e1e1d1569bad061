/*
 * Joins a category to a parent category with an int Order, keeping both the Guid keys and the
 * Category objects. Keys and objects are separate fields that no setter reconciles, and nothing
 * prevents CategoryId from equalling ParentCategoryId.
 */
using System;


namespace Melreza.WebStore.Client
{
	public class CategoryHierarchy
	{
		private Guid _categoryId;
		public virtual Guid CategoryId { 
			get { return _categoryId; }
			set { _categoryId = value; }
		}

		private Guid _parentCategoryId;
		public virtual Guid ParentCategoryId { 
			get { return _parentCategoryId; }
			set { _parentCategoryId = value; }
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

		private Category _parentCategory;
		public virtual Category ParentCategory { 
			get { return _parentCategory; }
			set { _parentCategory = value; }
		}
	}
}
