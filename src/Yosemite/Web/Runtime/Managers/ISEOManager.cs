using Melreza.WebStore.Client;
using Melreza.WebStore.Yosemite.Web.Models.Catalog;
using Melreza.WebStore.Yosemite.Web.Models.Vendor;
using System;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers
{
    /// <summary>
    /// Interface of Search Engine Optimization manager
    /// </summary>
    public interface ISEOManager
    {
        /// <summary>
        /// Gets the Search Engine Optimization data from brand code.
        /// </summary>
        /// <param name="brandCode">Brand code</param>
        /// <returns>SEO information of the product list related to brand code</returns>
        ProductListSEOViewModel GetBrandSEO(string brandCode);

        /// <summary>
        /// Gets the Search Engine Optimization data from category code.
        /// </summary>
        /// <param name="catalogId">Catalog unique identifier</param>
        /// <param name="categoryCode">Category code</param>
        /// <returns>SEO information of the product list related to category code</returns>
        ProductListSEOViewModel GetCategorySEO(Nullable<Guid> catalogId, string categoryCode);

        /// <summary>
        /// Gets the Search Engine Optimization data from catalog code.
        /// </summary>
        /// <param name="catalog">catalog object</param>
        /// <returns>SEO information of the product list related to catalog code</returns>
        ProductListSEOViewModel GetCatalogSEO(Catalog catalog);

        /// <summary>
        /// Gets the Search Engine Optimization data from standard content.
        /// </summary>
        /// <param name="content">standard content</param>
        /// <returns>SEO information of the standard content</returns>
        StandardContentSEOViewModel GetStandardContentSEO(StandardContent content);

        /// <summary>
        /// Gets the Search Engine Optimization data from product and ancestor.
        /// </summary>
        /// <param name="product">product</param>
        /// <param name="ancestor">ancestor</param>
        /// <returns>SEO information of the product</returns>
        ProductSEOViewModel GetProductSEO(ReferenceProduct product, AncestorViewModel ancestor);
    }
}
