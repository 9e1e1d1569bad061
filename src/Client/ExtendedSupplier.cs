/*
 * Adds to Supplier a SupplierMetadata collection, null until assigned, and nothing else.
 */
using System.Collections.Generic;


namespace Melreza.WebStore.Client
{
	public class ExtendedSupplier : Supplier
	{
		private IEnumerable<SupplierMetadata> _metadatas;
		public virtual IEnumerable<SupplierMetadata> Metadatas { 
			get { return _metadatas; }
			set { _metadatas = value; }
		}
	}
}
