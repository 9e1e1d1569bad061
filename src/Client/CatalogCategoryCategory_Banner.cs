/*
 * Extends Category_Banner with a Guid key and an ExtendedCategory object for its association; the
 * two are set separately and are not kept in step.
 */
using System;


namespace Melreza.WebStore.Client
{
	public class CatalogCategoryCategory_Banner : Category_Banner
	{
		private Guid _catalogCategory_AssociationId;
		public virtual Guid CatalogCategory_AssociationId { 
			get { return _catalogCategory_AssociationId; }
			set { _catalogCategory_AssociationId = value; }
		}

		private ExtendedCategory _catalogCategory_Association;
		public virtual ExtendedCategory CatalogCategory_Association { 
			get { return _catalogCategory_Association; }
			set { _catalogCategory_Association = value; }
		}
	}
}
