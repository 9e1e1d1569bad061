/*
 * Carries a catalog's identity, text and validity window as independent get/set properties, plus
 * three child collections exposed as IEnumerable. Every accessor just reads or writes its backing
 * field, with no validation or derived value.
 */
using System;
using System.Collections.Generic;


namespace Melreza.WebStore.Client
{
	public class Catalog
	{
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

		/// <summary>
		/// Both dates are nullable DateTimeOffset, so a missing bound is null; nothing here checks
		/// that StartDate comes before EndDate.
		/// </summary>
		private DateTimeOffset? _startDate;
		public virtual DateTimeOffset? StartDate { 
			get { return _startDate; }
			set { _startDate = value; }
		}

		private DateTimeOffset? _endDate;
		public virtual DateTimeOffset? EndDate { 
			get { return _endDate; }
			set { _endDate = value; }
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

		/// <summary>
		/// The collection fields have no initializer, so they stay null until assigned; callers
		/// that enumerate them should allow for that.
		/// </summary>
		private IEnumerable<Category> _categories;
		public virtual IEnumerable<Category> Categories { 
			get { return _categories; }
			set { _categories = value; }
		}

		private IEnumerable<File> _files;
		public virtual IEnumerable<File> Files { 
			get { return _files; }
			set { _files = value; }
		}

		private IEnumerable<BaseProduct> _products;
		public virtual IEnumerable<BaseProduct> Products { 
			get { return _products; }
			set { _products = value; }
		}
	}
}
