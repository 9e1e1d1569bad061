/*
 * Adds to Catalog a CatalogMetadata collection, null until assigned, and nothing else.
 */
using System.Collections.Generic;


namespace Melreza.WebStore.Client
{
	public class ExtendedCatalog : Catalog
	{
		private IEnumerable<CatalogMetadata> _metadatas;
		public virtual IEnumerable<CatalogMetadata> Metadatas { 
			get { return _metadatas; }
			set { _metadatas = value; }
		}
	}
}
