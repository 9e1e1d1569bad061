/*
 * One order subset at checkout, with its subtotal, virtual flag, chosen rate code and line items;
 * LineItems returns an empty sequence when unset, so views can loop without null checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melreza.WebStore.Yosemite.Web.Models.Checkout
{
	public class OrderSubsetViewModel
	{
		private IEnumerable<LineItemViewModel> _lineItems;
		public decimal Subtotal { get; set; }
		public bool IsVirtual { get; set; }
		public Guid OrderSubSetId { get; set; }
		public string ShippingRateCode { get; set; }
		public IEnumerable<LineItemViewModel> LineItems
		{
			get
			{
				if (_lineItems == null)
				{
					_lineItems = Enumerable.Empty<LineItemViewModel>();
				}
				return _lineItems;
			}
			set
			{
				_lineItems = value;
			}
		}
	}
}
