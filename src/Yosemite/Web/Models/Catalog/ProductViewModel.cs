/*
 * Top-level product page model with identity, path, SEO data and an ancestor list; Ancestors
 * returns an empty sequence rather than null when unset.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melreza.WebStore.Yosemite.Web.Models.Catalog
{
	public class ProductViewModel
	{
		/// <summary>
		/// Stays null until Ancestors is assigned or first read.
		/// </summary>
		private IEnumerable<AncestorViewModel> _ancestors;
		public string SKU { get; set; }
		public string Path { get; set; }
		public string Name { get; set; }
		public Guid BaseProductId { get; set; }
		public string CatalogCode { get; set; }
		public ProductSEOViewModel ProductSEO { get; set; }

		public IEnumerable<AncestorViewModel> Ancestors
		{
			get
			{
				if (_ancestors == null)
				{
					_ancestors = Enumerable.Empty<AncestorViewModel>();
				}
				return _ancestors;
			}
			set
			{
				_ancestors = value;
			}
		}
	}
}
