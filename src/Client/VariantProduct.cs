/*
 * Extends ReferenceProduct with a link to its variable product, a default flag and a sort
 * position.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Melreza.WebStore.Client
{
	public class VariantProduct : ReferenceProduct
	{
		private System.Guid _variableProductId;
		/// <summary>
		/// IsDefault starts as false and Order as 0. Nothing here stops several variants from being
		/// marked default or sharing one order.
		/// </summary>
		private bool _isDefault;
		private int _order;
		private VariableProduct _variableProduct; 
		
		public virtual System.Guid VariableProductId
		{
			get
			{
				return _variableProductId; 
			}

			set {
			_variableProductId = value;
			}
		} 

		public virtual bool IsDefault
		{
			get
			{
				return _isDefault; 
			}

			set {
			_isDefault = value;
			}
		} 

		public virtual int Order
		{
			get
			{
				return _order; 
			}

			set {
			_order = value;
			}
		} 

		public virtual VariableProduct VariableProduct
		{
			get
			{
				return _variableProduct; 
			}

			set {
			_variableProduct = value;
			}
		} 		
	}
}
