/*
 * Plain data holder for a supplier: a Guid id plus code and name strings, each property reading
 * and writing its own field without checks.
 */
namespace Melreza.WebStore.Client
{
	/// <summary>
	/// A supplier of products.
	/// </summary>
	public class Supplier
	{
		private System.Guid _supplierId;
		private string _code;
		private string _name;
		
		public virtual System.Guid SupplierId
		{
			get
			{
				return _supplierId;
			}

			set {
			_supplierId = value;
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
	}
}
