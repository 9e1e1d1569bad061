namespace Melreza.WebStore.Client
{
	/// <summary>
	/// A discount, whose share in one price a DiscountDetail gives.
	/// </summary>
	public class Discount
	{
		private System.Guid _discountId;
		private string _name;
		
		public virtual System.Guid DiscountId
		{
			get
			{
				return _discountId;
			}

			set {
			_discountId = value;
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
