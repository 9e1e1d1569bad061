/*
 * Describes one product definition for display and purchase: identity, price, stock, descriptions,
 * images, attributes and selectable attribute lists, plus optional links to an order subset and a
 * previous product. Images and Attributes default to empty sequences, and SelectableAttributes
 * defaults to an empty mutable dictionary, so callers can add entries to it without first
 * assigning one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Melreza.WebStore.Yosemite.Web.Models.Shared;

namespace Melreza.WebStore.Yosemite.Web.Models.Catalog
{
	public class ProductDefinitionViewModel
	{
		public class Attribute
		{
			public string Name { get; set; }
			/// <summary>
			/// Typed as object, so values of any kind can be stored and views must format them
			/// themselves.
			/// </summary>
			public object Value { get; set; }
		}
		private IEnumerable<ImageViewModel> _images;
		private IEnumerable<Attribute> _attributes;
		
		private Dictionary<string, IEnumerable<SelectListItem>> _selectableAttributes;
		public string SKU { get; set; }
		public string Path { get; set; }
		public string Name { get; set; }
		public Guid ProductId { get; set; }
		public string BrandCode { get; set;  }
		public string CatalogCode { get; set; }
		public PriceViewModel Price { get; set; }
		public int AvailableQuantity { get; set; }
		public string ShortDescription { get; set; }
		public string LongDescription { get; set; }
		public string AdditionalDescription { get; set; }
		public int? Quantity { get; set; }
		public ImageViewModel BrandImage { get; set; }
		public Guid? OrderSubsetId { get; set; }
		public Guid? PreviousProductId { get; set; }
		public ProductSEOViewModel.SchemaOrgViewModel SchemaOrg { get; set; }
		public IEnumerable<ImageViewModel> Images
		{
			get
			{
				if (_images == null)
				{
					Images = Enumerable.Empty<ImageViewModel>();
				}
				return _images;
			}
			set
			{
				_images = value;
			}
		}
		/// <summary>
		/// The dictionary created on first read is stored in the field, so entries added to the
		/// returned instance persist and are seen on later reads.
		/// </summary>
		public Dictionary<string, IEnumerable<SelectListItem>> SelectableAttributes
		{
			get
			{
				if (_selectableAttributes == null)
				{
					_selectableAttributes = new Dictionary<string, IEnumerable<SelectListItem>>();
				}
				return _selectableAttributes;
			}
			set
			{
				_selectableAttributes = value;
			}
		}
		public IEnumerable<Attribute> Attributes
		{
			get
			{
				if (_attributes == null)
				{
					Attributes = Enumerable.Empty<Attribute>();
				}
				return _attributes;
			}
			set
			{
				_attributes = value;
			}
		}
	}
}
