/*
 * Plain data holder for one tax line of a price. Properties store values unchecked, and nothing
 * here keeps Rate and Value consistent with each other or with the price.
 */
namespace Melreza.WebStore.Client
{
	/// <summary>
	/// One tax included in one price, with its rate and its amount on the sale price.
	/// </summary>
	public class TaxDetail
	{
		private System.Guid _taxDetailId;
		private System.Guid _priceId;
		private string _name;
		private decimal _rate;
		private decimal _value;
		/// <summary>
		/// PriceId and Price are set independently; assigning one never updates the other.
		/// </summary>
		private Price _price;
		
		public virtual System.Guid TaxDetailId
		{
			get
			{
				return _taxDetailId;
			}

			set {
			_taxDetailId = value;
			}
		}

		public virtual System.Guid PriceId
		{
			get
			{
				return _priceId;
			}

			set {
			_priceId = value;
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

		public virtual decimal Rate
		{
			get
			{
				return _rate;
			}

			set {
			_rate = value;
			}
		}

		public virtual decimal Value
		{
			get
			{
				return _value;
			}

			set {
			_value = value;
			}
		}

		public virtual Price Price
		{
			get
			{
				return _price;
			}

			set {
			_price = value;
			}
		}
	}
}
