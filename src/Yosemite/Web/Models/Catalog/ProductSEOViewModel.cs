/*
 * Groups page title, description, Open Graph data and structured schema.org data for a single
 * product page. The nested schema model can hold a single Offer with one price, an AggregateOffer
 * with a count and low and high prices, or both, since nothing here makes them exclusive.
 */
using System.Web;
using Melreza.WebStore.Yosemite.Web.Models.Shared;

namespace Melreza.WebStore.Yosemite.Web.Models.Catalog
{
	public class ProductSEOViewModel
	{
		public class SchemaOrgViewModel
		{
			public class OfferViewModel
			{
				public decimal Price { get; set; }
			}

			public class AggregateOfferViewModel
			{
				public int OfferCount { get; set; }
				public decimal LowPrice { get; set; }
				public decimal HighPrice { get; set; }
			}
			public string SKU { get; set; }
			public string Url { get; set; }
			public string Name { get; set; }
			public string BrandCode { get; set; }
			public string ImagePath { get; set; }
			public string Description { get; set; }
			public string PriceCurrency { get; set; }
			public OfferViewModel Offer { get; set; }
			public AggregateOfferViewModel AggregateOffer { get; set; }
		}
		public OpenGraphViewModel OpenGraph { get; set; }
		public SchemaOrgViewModel SchemaOrg { get; set; }

		public string Title { get; set; }
		public string Description { get; set; }
	}
}
