/*
 * Home page view model. The null fallback for products and banners lives in the getters, so
 * assigning null later still reads back as an empty sequence.
 */
using System.Collections.Generic;
using System.Linq;
using Melreza.WebStore.Yosemite.Web.Models.Catalog;
using Melreza.WebStore.Yosemite.Web.Models.Shared;

namespace Melreza.WebStore.Yosemite.Web.Models.Home
{
	/// <summary>
	/// Home page: featured products and banners of the current catalog. Collections read as empty, never null.
	/// </summary>
	public class IndexViewModel
	{
		/// <summary>
		/// One featured product, flattened for display. Image and Price are assigned as whole view
		/// models, and nothing here gives them a value when unset.
		/// </summary>
		public class ProductViewModel
		{
			public string SKU { get; set; }
			public string Name { get; set; }
			public string BrandCode { get; set; }
			public string CatalogCode { get; set; }
			public ImageViewModel Image { get; set; }
			public PriceViewModel Price { get; set; }
		}

		private IEnumerable<ProductViewModel> _products;
		private IEnumerable<BannerViewModel> _banners;

		public bool NoContentItems { get; set; }
		public ProductListSEOViewModel CategorySEO { get; set; }

		public IEnumerable<ProductViewModel> Products
		{
			// The first read of an unset list stores Enumerable.Empty, and later reads return that
			// same instance until a setter replaces it.
			get { return _products ?? (_products = Enumerable.Empty<ProductViewModel>()); }
			set { _products = value; }
		}

		public IEnumerable<BannerViewModel> Banners
		{
			get { return _banners ?? (_banners = Enumerable.Empty<BannerViewModel>()); }
			set { _banners = value; }
		}
	}
}
