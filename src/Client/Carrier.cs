/*
 * Plain data holder for a carrier; each virtual property reads or writes its backing field
 * unchecked, so null or empty values are stored as given.
 */
namespace Melreza.WebStore.Client
{
	/// <summary>
	/// A carrier that delivers orders; File is its logo.
	/// </summary>
	public class Carrier
	{
		private System.Guid _carrierId;
		private string _code;
		private string _name;
		private File _file;
		
		public virtual System.Guid CarrierId
		{
			get
			{
				return _carrierId;
			}

			set {
			_carrierId = value;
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

		/// <summary>
		/// The basket shows a logo for a carrier only when this is set.
		/// </summary>
		public virtual File File
		{
			get
			{
				return _file;
			}

			set {
			_file = value;
			}
		}
	}
}
