/*
 * Adds to Category two collections, banners and metadata entries, each null until assigned; the
 * Category_Banner property shares its name with a class but holds CatalogCategoryCategory_Banner
 * items.
 */
using System.Collections.Generic;


namespace Melreza.WebStore.Client
{
	public class ExtendedCategory : Category
	{
		private IEnumerable<CatalogCategoryCategory_Banner> _category_Banner;
		public virtual IEnumerable<CatalogCategoryCategory_Banner> Category_Banner { 
			get { return _category_Banner; }
			set { _category_Banner = value; }
		}

		private IEnumerable<CatalogCategoryMetadata> _metadatas;
		public virtual IEnumerable<CatalogCategoryMetadata> Metadatas { 
			get { return _metadatas; }
			set { _metadatas = value; }
		}
	}
}
