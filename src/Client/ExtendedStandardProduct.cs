/*
 * Adds a sequence of standard product metadata to StandardProduct, kept by reference with no
 * checks on its contents.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Melreza.WebStore.Client
{
	public class ExtendedStandardProduct : StandardProduct
	{
		private IEnumerable<StandardProductMetadata> _metadatas; 
		
		public virtual IEnumerable<StandardProductMetadata> Metadatas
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
