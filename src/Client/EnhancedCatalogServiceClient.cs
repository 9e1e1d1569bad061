/*
 * Exposes each catalog set as a new ServiceQueryable over a CatalogData collection, chosen for one
 * culture, currency and country. The store service is reached through a Lazy client and asked once
 * for a store context, which is then cached for the client's lifetime. Data combines the catalog
 * context's ids with that store context's defaults, and every set property goes through it. The
 * exception is Currencies, which wraps the store context's list directly.
 */
using System;
using System.Linq;
using Melreza.WebStore.Services.Contract.Data.Catalog;
using Melreza.WebStore.Services.Contract.Data.Store;

namespace Melreza.WebStore.Client
{
	/// <summary>
	/// The catalog client ServiceClientFactory creates. Its sets answer for the culture, currency and country of
	/// its catalog context, read on each access; a value the context leaves unset is the store's default.
	/// Currencies are the store's own, from the store service.
	/// </summary>
	public class EnhancedCatalogServiceClient : ICatalogServiceClient
	{
		/// <summary>
		/// Lazy, so building the client never contacts the store service; the first use of
		/// StoreContext creates the store client.
		/// </summary>
		private readonly Lazy<IStoreServiceClient> _storeServiceClient;
		private readonly ICatalogContext _catalogContext;
		/// <summary>
		/// Null until StoreContext first runs, then kept; it is never refreshed, even if the
		/// catalog context's culture changes later.
		/// </summary>
		private StoreContext _storeContext;

		public EnhancedCatalogServiceClient(Lazy<IStoreServiceClient> storeServiceClient, ICatalogContext catalogContext)
		{
			_storeServiceClient = storeServiceClient;
			_catalogContext = catalogContext;
		}

		/// <summary>
		/// Every read goes through Data, so each access re-reads the context ids and wraps a fresh
		/// ServiceQueryable around the matching CatalogData collection.
		/// </summary>
		public virtual ServiceQueryable<BaseProduct> Products { get { return new ServiceQueryable<BaseProduct>(Data.Products); } }

		public virtual ServiceQueryable<Catalog> Catalogs { get { return new ServiceQueryable<Catalog>(Data.Catalogs); } }

		public virtual ServiceQueryable<Category> Categories { get { return new ServiceQueryable<Category>(Data.Categories); } }

		public virtual ServiceQueryable<CategoryProduct> CategoryProducts { get { return new ServiceQueryable<CategoryProduct>(Data.CategoryProducts); } }

		public virtual ServiceQueryable<Brand> Brands { get { return new ServiceQueryable<Brand>(Data.Brands); } }

		public virtual ServiceQueryable<Carrier> Carriers { get { return new ServiceQueryable<Carrier>(Data.Carriers); } }

		/// <summary>
		/// Currency and country ids play no part here; the list is the one in the store context
		/// cached for the culture seen at first use.
		/// </summary>
		public virtual ServiceQueryable<Currency> Currencies { get { return new ServiceQueryable<Currency>(StoreContext.AvailableCurrencies); } }

		public virtual ServiceQueryable<Attribute> Attributes { get { return new ServiceQueryable<Attribute>(Data.Attributes); } }

		public virtual ServiceQueryable<AttributeValue> AttributeValues { get { return new ServiceQueryable<AttributeValue>(Data.AttributeValues); } }

		public virtual ServiceQueryable<Price> Prices { get { return new ServiceQueryable<Price>(Data.Prices); } }

		public virtual ServiceQueryable<ProductLink> ProductLinks { get { return new ServiceQueryable<ProductLink>(Data.ProductLinks); } }

		public virtual ServiceQueryable<Metadata> Metadatas { get { return new ServiceQueryable<Metadata>(Data.Metadatas); } }

		public virtual ServiceQueryable<Category_Banner> Category_Banner { get { return new ServiceQueryable<Category_Banner>(Data.Category_Banners); } }

		public virtual ServiceQueryable<Home_Banner> Home_Banner { get { return new ServiceQueryable<Home_Banner>(Data.Home_Banners); } }

		public virtual ServiceQueryable<Reinsurance_Block> Reinsurance_Block { get { return new ServiceQueryable<Reinsurance_Block>(Data.Reinsurance_Blocks); } }

		public virtual ServiceQueryable<Password_Question> Password_Question { get { return new ServiceQueryable<Password_Question>(Data.Password_Questions); } }

		public virtual ServiceQueryable<StandardContent> StandardContents { get { return new ServiceQueryable<StandardContent>(Data.StandardContents); } }

		/// <summary>
		/// The store context of the context's culture, asked for once per client and only when needed.
		/// </summary>
		private StoreContext StoreContext
		{
			// Passes CultureId as it stands, null included. Because the result is cached, a later
			// change of CultureId still gets the first culture's store context.
			get { return _storeContext ?? (_storeContext = _storeServiceClient.Value.GetContext(_catalogContext.CultureId)); }
		}

		/// <summary>
		/// Recomputed on every access, so two set reads can land on different CatalogData if the
		/// context's ids change between them.
		/// </summary>
		private CatalogData Data
		{
			get
			{
				// Only unset ids trigger the store context fetch; with all three set, the store
				// service is never called. For example, culture null, currency and country set
				// gives the LCID of the culture marked IsDefault plus the given ids. First throws
				// if the store lists no default entry for an id that is needed.
				return CatalogData.For(
					_catalogContext.CultureId ?? StoreContext.AvailableCultures.First(c => c.IsDefault).LCID,
					_catalogContext.CurrencyId ?? StoreContext.AvailableCurrencies.First(c => c.IsDefault).CurrencyId,
					_catalogContext.CountryId ?? StoreContext.AvailableCountries.First(c => c.IsDefault).CountryId);
			}
		}
	}
}
