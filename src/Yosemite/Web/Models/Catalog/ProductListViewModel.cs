/*
 * Base model for paged, sortable, filterable product lists, extended by the brand, catalog and
 * category models. It carries paging state, the selected sort, filters in both object and
 * serialized form, the choice lists for page size and sort, and the page of products. Every
 * collection property returns an empty sequence instead of null, so views can bind dropdowns and
 * loop over products unconditionally.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web.Mvc;
using Melreza.WebStore.Yosemite.Web.Models.Shared;

namespace Melreza.WebStore.Yosemite.Web.Models.Catalog
{
	public class ProductListViewModel
	{
		public class ProductViewModel
		{
			public string SKU { get; set; }
			public string Name { get; set; }
			public Guid ProductId { get; set; }
			public string BrandCode { get; set; }
			public bool IsVariant { get; set; }
			public string CatalogCode { get; set; }
			public bool IsAvailable { get; set; }
			public ImageViewModel Image { get; set; }
			public PriceViewModel Price { get; set; }
			public string ShortDescription { get; set; }
		}
		/// <summary>
		/// Elements are typed as object, so the list places no constraint on filter shape;
		/// SerializedFilters holds a separate string form that is not derived from this list.
		/// </summary>
		private IEnumerable<object> _filters;
		private IEnumerable<AncestorViewModel> _ancestors;
		private IEnumerable<SelectListItem> _availablePageSizes;
		private IEnumerable<SelectListItem> _availableSortDirections;
		private IEnumerable<SelectListItem> _availableSortExpressions;
		private IEnumerable<ProductViewModel> _products;
		/// <summary>
		/// Page, PageSize, PageCount and ProductCount are plain stored values; none is computed
		/// from the others or checked for consistency.
		/// </summary>
		public int Page { get; set; }
		public string Path { get; set; }
		public string SubPath { get; set; }
		public int PageSize { get; set; }
		public int PageCount { get; set; }
		public string ProductPath { get; set; }
		public int ProductCount { get; set; }
		public string SortDirection { get; set; }
		public bool AllowViewAll { get; set; }
		public string SortExpression { get; set; }
		public string SerializedFilters { get; set; }
		/// <summary>
		/// Sets the field directly where most other getters go through their setters; since every
		/// setter is a plain assignment the result is the same empty sequence.
		/// </summary>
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
		public IEnumerable<object> Filters
		{
			get
			{
				if (_filters == null)
				{
					Filters = Enumerable.Empty<object>();
				}
				return _filters;
			}
			set
			{
				_filters = value;
			}
		}
		public IEnumerable<SelectListItem> AvailablePageSizes
		{
			get
			{
				if (_availablePageSizes == null)
				{
					AvailablePageSizes = Enumerable.Empty<SelectListItem>();
				}
				return _availablePageSizes;
			}
			set
			{
				_availablePageSizes = value;
			}
		}
		public IEnumerable<SelectListItem> AvailableSortDirections
		{
			get
			{
				if (_availableSortDirections == null)
				{
					AvailableSortDirections = Enumerable.Empty<SelectListItem>();
				}
				return _availableSortDirections;
			}
			set
			{
				_availableSortDirections = value;
			}
		}
		public IEnumerable<SelectListItem> AvailableSortExpressions
		{
			get
			{
				if (_availableSortExpressions == null)
				{
					AvailableSortExpressions = Enumerable.Empty<SelectListItem>();
				}
				return _availableSortExpressions;
			}
			set
			{
				_availableSortExpressions = value;
			}
		}

		public IEnumerable<ProductViewModel> Products
		{
			get
			{
				if (_products == null)
				{
					Products = Enumerable.Empty<ProductViewModel>();
				}
				return _products;
			}
			set
			{
				_products = value;
			}
		}
	}
}
