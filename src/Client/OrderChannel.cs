namespace Melreza.WebStore.Client
{
	/// <summary>
	/// A channel orders come through, such as the web store.
	/// </summary>
	public class OrderChannel
	{
		private string _code;
		private string _name;
		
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
