using System.Collections.Generic;

namespace Melreza.WebStore.Client
{
	/// <summary>
	/// A reference product sold as a set of other reference products, each with its quantity.
	/// </summary>
	public class BundleProduct : ReferenceProduct
	{
		private IEnumerable<BundleItem> _bundleItems;
		
		public virtual IEnumerable<BundleItem> BundleItems
		{
			get
			{
				return _bundleItems;
			}

			set {
			_bundleItems = value;
			}
		}
	}
}
