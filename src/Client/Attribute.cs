namespace Melreza.WebStore.Client
{
	/// <summary>
	/// An attribute of one product type. The same code may stand for one attribute in several product types.
	/// </summary>
	public class Attribute
	{
		private System.Guid _attributeId;
		private string _code;
		private string _name;
		/// <summary>
		/// "boolean", "datetime", "decimal", "integer", "list" or "string" say which typed slot of an
		/// AttributeValue holds the value; any other type, such as "file", holds files.
		/// </summary>
		private string _attributeTypeCode;
		private string _productTypeCode;
		private bool _allowFilter;
		/// <summary>
		/// A selectable attribute tells the variants of a variable product apart.
		/// </summary>
		private bool _allowSelection;
		private bool _showInProductDetail;
		private int _order;
		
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

		public virtual string AttributeTypeCode
		{
			get
			{
				return _attributeTypeCode;
			}

			set {
			_attributeTypeCode = value;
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

		public virtual bool AllowFilter
		{
			get
			{
				return _allowFilter;
			}

			set {
			_allowFilter = value;
			}
		}

		public virtual bool AllowSelection
		{
			get
			{
				return _allowSelection;
			}

			set {
			_allowSelection = value;
			}
		}

		public virtual bool ShowInProductDetail
		{
			get
			{
				return _showInProductDetail;
			}

			set {
			_showInProductDetail = value;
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
	}
}
