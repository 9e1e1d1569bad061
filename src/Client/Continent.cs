namespace Melreza.WebStore.Client
{
	/// <summary>
	/// A continent, which countries belong to.
	/// </summary>
	public class Continent
	{
		private byte _continentId;
		private string _name;
		
		public virtual byte ContinentId
		{
			get
			{
				return _continentId;
			}

			set {
			_continentId = value;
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
