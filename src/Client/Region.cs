/*
 * Plain data holder for a country region; its properties store whatever they are given, with no
 * check that the code or country exists.
 */
namespace Melreza.WebStore.Client
{
	/// <summary>
	/// A region of a country, such as a state.
	/// </summary>
	public class Region
	{
		private System.Guid _regionId;
		/// <summary>
		/// The country link is a bare int, unlike the Guid ids, and is not checked against any
		/// country.
		/// </summary>
		private int _countryId;
		private string _code;
		private string _name;
		
		public virtual System.Guid RegionId
		{
			get
			{
				return _regionId;
			}

			set {
			_regionId = value;
			}
		}

		public virtual int CountryId
		{
			get
			{
				return _countryId;
			}

			set {
			_countryId = value;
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
