using System.Collections.Generic;

namespace Melreza.WebStore.Client
{
	/// <summary>
	/// A product sold through its variants. It has a code instead of a SKU and no price of its own; its default variant
	/// stands for it in lists.
	/// </summary>
	public class VariableProduct : BaseProduct
	{
		private string _code;
		private VariantProduct _defaultVariantProduct;
		private IEnumerable<VariantProduct> _variantProducts;
		
		public virtual string Code
		{
			get
			{
				return _code;
			}

			set {
			_code = value;
			}
		}

		public virtual VariantProduct DefaultVariantProduct
		{
			get
			{
				return _defaultVariantProduct;
			}

			set {
			_defaultVariantProduct = value;
			}
		}

		public virtual IEnumerable<VariantProduct> VariantProducts
		{
			get
			{
				return _variantProducts;
			}

			set {
			_variantProducts = value;
			}
		}
	}
}
