/*
 * Adds a sequence of variant metadata to VariantProduct, alongside the members it inherits
 * unchanged.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Melreza.WebStore.Client
{
	public class ExtendedVariantProduct : VariantProduct
	{
		private IEnumerable<VariantMetadata> _metadatas; 
		
		public virtual IEnumerable<VariantMetadata> Metadatas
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
