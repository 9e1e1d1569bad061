/*
 * Describes one category inside a catalog: keys, an online flag, names and descriptions, the
 * owning Catalog, and links outward through join rows. Products are reached through
 * CategoryProduct rows, and the hierarchy is held as two collections of CategoryHierarchy rows
 * rather than as direct category references. All properties are plain field-backed accessors with
 * no logic.
 */
using System;
using System.Collections.Generic;


namespace Melreza.WebStore.Client
{
	public class Category
	{
		private Guid _categoryId;
		public virtual Guid CategoryId { 
			get { return _categoryId; }
			set { _categoryId = value; }
		}

		/// <summary>
		/// CatalogId and the Catalog object are separate fields; assigning one leaves the other
		/// unchanged.
		/// </summary>
		private Guid _catalogId;
		public virtual Guid CatalogId { 
			get { return _catalogId; }
			set { _catalogId = value; }
		}

		private string _code;
		public virtual string Code { 
			get { return _code; }
			set { _code = value; }
		}

		private string _externalId;
		public virtual string ExternalId { 
			get { return _externalId; }
			set { _externalId = value; }
		}

		private bool _isOnline;
		public virtual bool IsOnline { 
			get { return _isOnline; }
			set { _isOnline = value; }
		}

		private string _name;
		public virtual string Name { 
			get { return _name; }
			set { _name = value; }
		}

		private string _shortDescription;
		public virtual string ShortDescription { 
			get { return _shortDescription; }
			set { _shortDescription = value; }
		}

		private string _longDescription;
		public virtual string LongDescription { 
			get { return _longDescription; }
			set { _longDescription = value; }
		}

		private Catalog _catalog;
		public virtual Catalog Catalog { 
			get { return _catalog; }
			set { _catalog = value; }
		}

		/// <summary>
		/// These IEnumerable fields start as null and this class never fills them.
		/// </summary>
		private IEnumerable<CategoryProduct> _categoryProducts;
		public virtual IEnumerable<CategoryProduct> CategoryProducts { 
			get { return _categoryProducts; }
			set { _categoryProducts = value; }
		}

		private IEnumerable<CategoryHierarchy> _childCategoryHierarchies;
		public virtual IEnumerable<CategoryHierarchy> ChildCategoryHierarchies { 
			get { return _childCategoryHierarchies; }
			set { _childCategoryHierarchies = value; }
		}

		private IEnumerable<File> _files;
		public virtual IEnumerable<File> Files { 
			get { return _files; }
			set { _files = value; }
		}

		private IEnumerable<CategoryHierarchy> _parentCategoryHierarchies;
		public virtual IEnumerable<CategoryHierarchy> ParentCategoryHierarchies { 
			get { return _parentCategoryHierarchies; }
			set { _parentCategoryHierarchies = value; }
		}
	}
}
