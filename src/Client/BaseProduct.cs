using System;
using System.Collections.Generic;

namespace Melreza.WebStore.Client
{
	/// <summary>
	/// Common base of every kind of product: standard, variant, variable and bundle. It holds what all kinds share;
	/// the SKU and prices come with ReferenceProduct, which a VariableProduct is not.
	/// </summary>
	public class BaseProduct
	{
		private System.Guid _productId;
		private string _name;
		private string _shortDescription;
		private string _longDescription;
		private string _additionalDescription;
		private bool _isOnline;
		/// <summary>
		/// Names the product type whose attributes apply. A variant may leave it null and take its variable
		/// product's.
		/// </summary>
		private string _productTypeCode;
		/// <summary>
		/// A null id means the product has no brand of its own; a variant usually takes its variable product's.
		/// </summary>
		private Nullable<System.Guid> _brandId;
		private Brand _brand;
		private System.Guid _catalogId;
		private Catalog _catalog;
		private IEnumerable<AttributeValue> _attributeValues;
		private IEnumerable<CategoryProduct> _productCategories;
		
		public virtual System.Guid ProductId
		{
			get
			{
				return _productId;
			}

			set {
			_productId = value;
			}
		}

		public virtual string Name
		{
			get
			{
				return _name;
			}

			set {
			_name = value;
			}
		}

		public virtual string ShortDescription
		{
			get
			{
				return _shortDescription;
			}

			set {
			_shortDescription = value;
			}
		}

		public virtual string LongDescription
		{
			get
			{
				return _longDescription;
			}

			set {
			_longDescription = value;
			}
		}

		public virtual string AdditionalDescription
		{
			get
			{
				return _additionalDescription;
			}

			set {
			_additionalDescription = value;
			}
		}

		public virtual bool IsOnline
		{
			get
			{
				return _isOnline;
			}

			set {
			_isOnline = value;
			}
		}

		public virtual string ProductTypeCode
		{
			get
			{
				return _productTypeCode;
			}

			set {
			_productTypeCode = value;
			}
		}

		public virtual Nullable<System.Guid> BrandId
		{
			get
			{
				return _brandId;
			}

			set {
			_brandId = value;
			}
		}

		public virtual Brand Brand
		{
			get
			{
				return _brand;
			}

			set {
			_brand = value;
			}
		}

		public virtual System.Guid CatalogId
		{
			get
			{
				return _catalogId;
			}

			set {
			_catalogId = value;
			}
		}

		public virtual Catalog Catalog
		{
			get
			{
				return _catalog;
			}

			set {
			_catalog = value;
			}
		}

		public virtual IEnumerable<AttributeValue> AttributeValues
		{
			get
			{
				return _attributeValues;
			}

			set {
			_attributeValues = value;
			}
		}

		public virtual IEnumerable<CategoryProduct> ProductCategories
		{
			get
			{
				return _productCategories;
			}

			set {
			_productCategories = value;
			}
		}
	}
}
