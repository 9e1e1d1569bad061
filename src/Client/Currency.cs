namespace Melreza.WebStore.Client
{
	/// <summary>
	/// A currency of the store, with its ISO code and the symbol prices are shown with.
	/// </summary>
	public class Currency
	{
		private int _currencyId;
		private string _code;
		private string _symbol;
		private bool _isDefault;
		
		public virtual int CurrencyId
		{
			get
			{
				return _currencyId;
			}

			set {
			_currencyId = value;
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

		public virtual string Symbol
		{
			get
			{
				return _symbol;
			}

			set {
			_symbol = value;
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
	}
}
