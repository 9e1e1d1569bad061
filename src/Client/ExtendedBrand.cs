/*
 * Adds a sequence of brand metadata to Brand, stored as given through a plain virtual property.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Melreza.WebStore.Client
{
	public class ExtendedBrand : Brand
	{
		private IEnumerable<BrandMetadata> _metadatas; 
		
		public virtual IEnumerable<BrandMetadata> Metadatas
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
