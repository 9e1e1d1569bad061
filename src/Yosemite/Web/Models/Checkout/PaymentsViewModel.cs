using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Melreza.WebStore.Yosemite.Web.Models.Checkout
{
	/// <summary>
	/// Payment step: the basket totals, the configured payment modes and the one chosen. The basket hash
	/// is posted back so the order is saved from the basket the customer saw.
	/// </summary>
	public class PaymentsViewModel
	{
		private IEnumerable<string> _paymentModes;

		[Required]
		public string BasketHash { get; set; }
		[Required]
		public string PaymentMode { get; set; }
		public string TrackBackUrl { get; set; }
		public bool DisplayTax { get; set; }
		public decimal Total { get; set; }
		public decimal TotalTaxIncluded { get; set; }
		public decimal Taxes { get; set; }

		public IEnumerable<string> PaymentModes
		{
			get { return _paymentModes ?? (_paymentModes = Enumerable.Empty<string>()); }
			set { _paymentModes = value; }
		}
	}
}
