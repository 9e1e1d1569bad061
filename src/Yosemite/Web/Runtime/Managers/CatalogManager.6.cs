using System;
using System.Linq;
using Melreza.WebStore.Client;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers
{
	public partial class CatalogManager : ICatalogManager
	{
		/// <summary>
		/// Gets an online product by catalog and sku.
		/// </summary>
		public ReferenceProduct GetProduct(string sku, string catalogCode)
		{
			// The cast lets the Include and IncludeMetadata calls below be chained onto the
			// filtered query; it must be a ServiceQueryable or the cast throws.
			var rProducts = (ServiceQueryable<ReferenceProduct>)(from rp in _catalogServiceClient.Products.OfType<ReferenceProduct>()
											where rp.Catalog.Code == catalogCode && rp.IsOnline && rp.SKU == sku
											select rp);

			// Each variant path is cast through VariantProduct, so its related data loads only
			// when the product found is a variant.
			var rProducts2 = rProducts.Include(p => p.Brand.LogoFile)
							.Include(p => p.AttributeValues.Select(av => av.Files))
							.Include(p => p.AttributeValues.Select(av => av.Attribute))
							.Include(p => (p as ReferenceProduct).PriceWithLowerQuantity)
							.Include(p => (p as VariantProduct).VariableProduct.AttributeValues.Select(av => av.Files))
							.Include(p => (p as VariantProduct).VariableProduct.AttributeValues.Select(av => av.Attribute))
							.Include(p => (p as VariantProduct).VariableProduct.VariantProducts.Select(vp => vp.AttributeValues.Select(av => av.Files)))
							.Include(p => (p as VariantProduct).VariableProduct.VariantProducts.Select(vp => vp.AttributeValues.Select(av => av.Attribute)))
							.Include(p => (p as VariantProduct).VariableProduct.Brand.LogoFile);

			// Each metadata include targets one extended product type, so all three are chained to
			// cover bundle, variant and standard products.
			var rProducts3 = IncludeMetadata(rProducts2, p => (p as ExtendedBundleProduct).Metadatas);
			var rProducts4 = IncludeMetadata(rProducts3, p => (p as ExtendedVariantProduct).Metadatas);
			var rProducts5 = IncludeMetadata(rProducts4, p => (p as ExtendedStandardProduct).Metadatas);
			// Returns null when no online product matches the catalog and SKU.
			return rProducts5.FirstOrDefault();
		}
	}
}
