namespace Melreza.WebStore.Client
{
	/// <summary>
	/// The catalog service's entity sets. Every set answers for the culture, currency and country the client was
	/// created for; products of every kind (standard, variant, variable, bundle) come through Products.
	/// </summary>
	public interface ICatalogServiceClient : ICatalogServiceClientBase
	{
		ServiceQueryable<BaseProduct> Products { get; }

		ServiceQueryable<Catalog> Catalogs { get; }

		ServiceQueryable<Category> Categories { get; }

		ServiceQueryable<CategoryProduct> CategoryProducts { get; }

		ServiceQueryable<Brand> Brands { get; }

		ServiceQueryable<Carrier> Carriers { get; }

		ServiceQueryable<Currency> Currencies { get; }

		ServiceQueryable<Attribute> Attributes { get; }

		ServiceQueryable<AttributeValue> AttributeValues { get; }

		ServiceQueryable<Price> Prices { get; }

		ServiceQueryable<ProductLink> ProductLinks { get; }

		ServiceQueryable<Metadata> Metadatas { get; }

		ServiceQueryable<Category_Banner> Category_Banner { get; }

		ServiceQueryable<Home_Banner> Home_Banner { get; }

		ServiceQueryable<Reinsurance_Block> Reinsurance_Block { get; }

		ServiceQueryable<Password_Question> Password_Question { get; }

		ServiceQueryable<StandardContent> StandardContents { get; }
	}
}
