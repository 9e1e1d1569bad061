/*
 * Holds one attribute value of a product: key Guids, several typed value slots, and references to
 * the related attribute, files and product. Every property only reads or writes its backing field,
 * with no checks, so callers decide which slot to fill and keep ids and objects consistent.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Melreza.WebStore.Client
{
	public class AttributeValue
	{
		/// <summary>
		/// Guid fields start as Guid.Empty until assigned, so an unset id looks the same as one
		/// explicitly set to Guid.Empty.
		/// </summary>
		private System.Guid _attributeValueId;  
		private System.Guid _productId;
		private System.Guid _attributeId;
		/// <summary>
		/// The value slots through _dateTimeValue are independent, and nothing ensures only one is
		/// filled; the nullable ones default to null for "no value".
		/// </summary>
		private string _stringValue;
		private string _listCode;
		private string _listValue;
		private Nullable<System.Boolean> _booleanValue;
		private Nullable<System.Int32> _intValue;
		private Nullable<System.Decimal> _decimalValue;
		private Nullable<DateTimeOffset> _dateTimeValue;
		/// <summary>
		/// Setting Attribute leaves AttributeId unchanged, and setting Product leaves ProductId
		/// unchanged, so each pair must be set together.
		/// </summary>
		private Attribute _attribute; 
		private IEnumerable<File> _files; 
		private BaseProduct _product; 
		
		public virtual System.Guid AttributeValueId
		{
			get
			{
				return _attributeValueId; 
			}

			set {
			_attributeValueId = value;
			}
		} 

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

		public virtual System.Guid AttributeId
		{
			get
			{
				return _attributeId; 
			}

			set {
			_attributeId = value;
			}
		} 

		public virtual string StringValue
		{
			get
			{
				return _stringValue; 
			}

			set {
			_stringValue = value;
			}
		} 

		public virtual string ListCode
		{
			get
			{
				return _listCode; 
			}

			set {
			_listCode = value;
			}
		} 

		public virtual string ListValue
		{
			get
			{
				return _listValue; 
			}

			set {
			_listValue = value;
			}
		} 

		public virtual Nullable<System.Boolean> BooleanValue
		{
			get
			{
				return _booleanValue; 
			}

			set {
			_booleanValue = value;
			}
		} 

		public virtual Nullable<System.Int32> IntValue
		{
			get
			{
				return _intValue; 
			}

			set {
			_intValue = value;
			}
		} 

		public virtual Nullable<System.Decimal> DecimalValue
		{
			get
			{
				return _decimalValue; 
			}

			set {
			_decimalValue = value;
			}
		} 

		public virtual Nullable<DateTimeOffset> DateTimeValue
		{
			get
			{
				return _dateTimeValue; 
			}

			set {
			_dateTimeValue = value;
			}
		} 

		public virtual Attribute Attribute
		{
			get
			{
				return _attribute; 
			}

			set {
			_attribute = value;
			}
		} 

		/// <summary>
		/// The setter keeps the sequence reference it is given, so later changes to a mutable
		/// collection show through here.
		/// </summary>
		public virtual IEnumerable<File> Files
		{
			get
			{
				return _files; 
			}

			set {
			_files = value;
			}
		} 

		public virtual BaseProduct Product
		{
			get
			{
				return _product; 
			}

			set {
			_product = value;
			}
		} 		
	}
}
