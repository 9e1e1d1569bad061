/*
 * Adds a sequence of bundle metadata to BundleProduct; the property stores whatever sequence is
 * assigned, null included, without copying it.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Melreza.WebStore.Client
{
	public class ExtendedBundleProduct : BundleProduct
	{
		private IEnumerable<BundleMetadata> _metadatas; 
		
		public virtual IEnumerable<BundleMetadata> Metadatas
		{
			get
			{
				return _metadatas; 
			}

			set {
			_metadatas = value;
			}
		} 		
	}
}
