/*
 * Product list model for a category page, adding the category's identity, text, SEO data, banners
 * and child categories. Banners and ChildCategories never return null: an unset or null-assigned
 * field becomes an empty sequence on first read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web.Mvc;
using Melreza.WebStore.Yosemite.Web.Models.Shared;

namespace Melreza.WebStore.Yosemite.Web.Models.Catalog
{
	public class CategoryViewModel : ProductListViewModel
	{
		private IEnumerable<BannerViewModel> _banners;
		private IEnumerable<ChildCategoryViewModel> _childCategories;

		public class ChildCategoryViewModel
		{
			public string Name { get; set; }
			public string Code { get; set; }
		}

		/// <summary>
		/// Maps each Guid key to an int count; unlike the sequence properties it is not defaulted
		/// and stays null until assigned.
		/// </summary>
		public Dictionary<Guid, int> CategoryProductsCounts { get; set; }
		public string Name { get; set; }
		public string CatalogCode { get; set; }
		public string CategoryCode { get; set; }
		public bool NoContentItems { get; set; }
		public string ShortDescription { get; set; }

		public ProductListSEOViewModel CategorySEO { get; set; }

		/// <summary>
		/// UIHint routes rendering of this property through the "Banners" template.
		/// </summary>
		[UIHint("Banners")]
		public IEnumerable<BannerViewModel> Banners
		{
			get
			{
				if (_banners == null)
				{
					Banners = Enumerable.Empty<BannerViewModel>();
				}
				return _banners;
			}
			set
			{
				_banners = value;
			}
		}

		public IEnumerable<ChildCategoryViewModel> ChildCategories
		{
			get
			{
				if (_childCategories == null)
				{
					ChildCategories = Enumerable.Empty<ChildCategoryViewModel>();
				}
				return _childCategories;
			}
			set
			{
				_childCategories = value;
			}
		}
	}
}
