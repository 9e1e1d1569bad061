/*
 * Adds a sequence of variable product metadata to VariableProduct; assigning replaces the stored
 * reference and does not merge with the old one.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Melreza.WebStore.Client
{
	public class ExtendedVariableProduct : VariableProduct
	{
		private IEnumerable<VariableProductMetadata> _metadatas; 
		
		public virtual IEnumerable<VariableProductMetadata> Metadatas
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
