namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.ServiceModel;
    using Melreza.WebStore.Client;
    using Melreza.WebStore.Client.Queries;
    using Melreza.WebStore.Yosemite.Web.Models.Catalog;
    using Models.Base;
    using Extensions;

    /// <summary>
    /// CatalogManager
    /// </summary>
    public partial class CatalogManager : ICatalogManager
    {
        #region ICatalogManager Members
        /// <summary>
        /// Loads one product with its brand logo, attribute files, lowest-quantity price and its
        /// parent's sibling variants.
        /// </summary>
        public ReferenceProduct GetFullProduct(Guid productId)
        {
            // The `as` casts inside Include only name navigation paths for product subtypes. A
            // product of another type simply lacks those paths, so one query covers variants,
            // bundles and standard products.
            ServiceQueryable<BaseProduct> query =
                this._catalogServiceClient.Products.Include(p => p.Brand.LogoFile)
                    .Include(p => p.AttributeValues.Select(av => av.Files))
                    .Include(p => p.AttributeValues.Select(av => av.Attribute))
                    .Include(p => (p as ReferenceProduct).PriceWithLowerQuantity)
                    .Include(p => (p as VariantProduct).VariableProduct.AttributeValues.Select(av => av.Files))
                    .Include(p => (p as VariantProduct).VariableProduct.AttributeValues.Select(av => av.Attribute))
                    .Include(p => (p as VariantProduct).VariableProduct.VariantProducts.Select(vp => vp.AttributeValues.Select(av => av.Files)))
                    .Include(p => (p as VariantProduct).VariableProduct.VariantProducts.Select(vp => vp.AttributeValues.Select(av => av.Attribute)))
                    .Include(p => (p as VariantProduct).VariableProduct.Brand.LogoFile);
            // Each call wraps the current query and must be reassigned, or its metadata include is
            // lost.
            query = this.IncludeMetadata<BaseProduct, IEnumerable<BundleMetadata>>(
                query, p => (p as ExtendedBundleProduct).Metadatas);
            query = this.IncludeMetadata<BaseProduct, IEnumerable<VariantMetadata>>(
                query, p => (p as ExtendedVariantProduct).Metadatas);
            query = this.IncludeMetadata<BaseProduct, IEnumerable<StandardProductMetadata>>(
                query, p => (p as ExtendedStandardProduct).Metadatas);
            // Only a ReferenceProduct that is online is returned. A missing id, a product of
            // another type, or an offline product all give null rather than an exception.
            return query.OfType<ReferenceProduct>().FirstOrDefault(rp => rp.ProductId == productId && rp.IsOnline);
        }
        #endregion

    }
}
