/*
 * Adds to Carrier a CarrierMetadata collection, null until assigned, and nothing else.
 */
using System.Collections.Generic;


namespace Melreza.WebStore.Client
{
	public class ExtendedCarrier : Carrier
	{
		private IEnumerable<CarrierMetadata> _metadatas;
		public virtual IEnumerable<CarrierMetadata> Metadatas { 
			get { return _metadatas; }
			set { _metadatas = value; }
		}
	}
}
