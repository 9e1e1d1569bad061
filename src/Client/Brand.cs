/*
 * Carries a brand's id, code, optional logo and products as plain overridable properties with no
 * validation.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Melreza.WebStore.Client
{
	public class Brand
	{
		private System.Guid _brandId;  
		private string _code;
		/// <summary>
		/// Null means no logo; LogoFileId and LogoFile are separate fields, so assigning one leaves
		/// the other as it was.
		/// </summary>
		private Nullable<System.Guid> _logoFileId;
		private File _logoFile; 
		private IEnumerable<BaseProduct> _products; 
		
		public virtual System.Guid BrandId
		{
			get
			{
				return _brandId; 
			}

			set {
			_brandId = value;
			}
		} 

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

		public virtual Nullable<System.Guid> LogoFileId
		{
			get
			{
				return _logoFileId; 
			}

			set {
			_logoFileId = value;
			}
		} 

		public virtual File LogoFile
		{
			get
			{
				return _logoFile; 
			}

			set {
			_logoFile = value;
			}
		} 

		public virtual IEnumerable<BaseProduct> Products
		{
			get
			{
				return _products; 
			}

			set {
			_products = value;
			}
		} 		
	}
}
