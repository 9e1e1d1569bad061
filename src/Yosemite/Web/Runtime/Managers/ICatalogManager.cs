using System;
using System.Collections.Generic;
using Melreza.WebStore.Client;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers
{
    /// <summary>
    /// Catalog manager interface
    /// </summary>
    public interface ICatalogManager
    {
        /// <summary>
        /// Gets a collection of brand product names, indexed by their unique identifier
        /// </summary>
        /// <param name="productIds">Unique identifiers of the products to get the names for</param>
        /// <returns>A collection of brand product names, indexed by their unique identifier</returns>
        Dictionary<Guid, string> GetProductNames(IEnumerable<Guid> productIds);

        /// <summary>
        /// Gets a <see cref="Client.Brand" />
        /// </summary>
        /// <param name="code">Brand code</param>
        /// <returns>A <see cref="Client.Brand" />, null if not found</returns>
        Brand GetBrand(string code);

        /// <summary>
        /// Gets all available <see cref="Client.Carrier" />
        /// </summary>
        /// <returns>A collection of <see cref="Client.Carrier" /> objects</returns>
        IEnumerable<Carrier> GetCarriers();

        /// <summary>
        /// Gets all available <see cref="Catalog" />
        /// </summary>
        /// <returns>A collection of <see cref="Catalog" /> objects</returns>
        IEnumerable<Catalog> GetCatalogs();

        /// <summary>
        /// Gets a <see cref="Catalog" /> from the default catalog code
        /// </summary>
        /// <returns>A <see cref="Catalog" />, null if not found</returns>
        Catalog GetDefaultCatalog();

        /// <summary>
        /// Gets a <see cref="Category_Banner" />
        /// </summary>
        /// <param name="categoryId">Category unique identifier</param>
        /// <param name="noContentItems">Info about whether there are any potential content items or not</param>
        /// <returns>A collection of <see cref="Category_Banner" /> objects, emtpy if not found</returns>
        IEnumerable<Category_Banner> GetCategoryBanners(Guid categoryId, out bool noContentItems);

        /// <summary>
        /// Gets the cross-sell products of a reference product
        /// </summary>
        /// <param name="productId">Reference product unique identifier</param>
        /// <returns>A collection of <see cref="CrossSellingProductLink" /> objects</returns>
        IEnumerable<CrossSellingProductLink> GetCrossSell(Guid productId);

        /// <summary>
        /// Gets a <see cref="Client.Home_Banner" />
        /// </summary>
        /// <param name="noContentItems">Info about whether there are any potential content items or not</param>
        /// <returns>A collection of <see cref="Home_Banner" /> objects</returns>
        IEnumerable<Home_Banner> GetHomeBanners(out bool noContentItems);

        /// <summary>
        /// Gets products assigned to home
        /// </summary>
        /// <returns>A collection of <see cref="BaseProduct" /> objects</returns>
        IEnumerable<BaseProduct> GetHomeProducts();

        /// <summary>
        /// Gets all the available password questions
        /// </summary>
        /// <returns>A collection of <see cref="Password_Question" /> objects</returns>
        IEnumerable<Password_Question> GetPasswordQuestions();

        /// <summary>
        /// Gets a product from its unique identifier.
        /// </summary>
        /// <param name="productId">Unique identifier of the product to get</param>
        /// <returns>A <see cref="ReferenceProduct" /> instance if found, and null otherwise.</returns>
        ReferenceProduct GetProduct(Guid productId);

        /// <summary>
        /// Gets a product from its catalog code and SKU.
        /// </summary>
        /// <param name="catalogCode">Code of the product catalog</param>
        /// <param name="sku">Stock Keeping Unit of the product</param>
        /// <returns>A <see cref="ReferenceProduct" /> instance if found, and null otherwise.</returns>
        ReferenceProduct GetProduct(string catalogCode, string sku);

        /// <summary>
        /// Gets a <see cref="Client.Reinsurance_Block" />
        /// </summary>
        /// <param name="noContentItems">Info about whether there are any potential content items or not</param>
        /// <returns>A collection of <see cref="Reinsurance_Block" /> objects</returns>
        IEnumerable<Reinsurance_Block> GetReinsuranceBlocks(out bool noContentItems);

        /// <summary>
        /// Gets products assigned to root categories
        /// </summary>
        /// <returns>A collection of <see cref="BaseProduct" /> objects</returns>
        IEnumerable<BaseProduct> GetRootCategoriesProducts();

        /// <summary>
        /// Gets the up-sell products of a reference product
        /// </summary>
        /// <param name="productId">Reference product unique identifier</param>
        /// <returns>A collection of <see cref="UpSellingProductLink" /> objects</returns>
        IEnumerable<UpSellingProductLink> GetUpSell(Guid productId);

        /// <summary>
        /// Gets a <see cref="StandardContent" />
        /// </summary>
        /// <param name="code">StandardContent code</param>
        /// <param name="noContentItems">Info about whether there are any potential content items or not</param>
        /// <returns>A <see cref="StandardContent" /> if found, otherwise null</returns>
        StandardContent GetStandardContent(string code, out bool noContentItems);

        /// <summary>
        /// Gets the bounds of a product's price range.
        /// </summary>
        /// <param name="productId">Product unique identifier</param>
        /// <returns>A <see cref="PriceBounds" /> with the price range bounds; or null if the product is not found or doesn't have a price.</returns>
        PriceBounds GetPriceBounds(Guid productId);

        /// <summary>
        /// Gets a <see cref="Client.Currency" /> by its <see cref="Client.Currency.Code" />
        /// </summary>
        /// <param name="code">Currency code, ISO 4217</param>
        /// <returns>A <see cref="Client.Currency" /> if found, otherwise null</returns>
        Currency GetCurrency(string code);

        /// <summary>
        /// Gets a <see cref="Client.Currency" /> by its <see cref="Client.Currency.Id" />
        /// </summary>
        /// <param name="currencyId">Currency unique identifier</param>
        /// <returns>A <see cref="Client.Currency" /> if found, otherwise null</returns>
        Currency GetCurrency(int currencyId);

        /// <summary>
        /// Gets a <see cref="Client.Currency.Code" /> by its <see cref="Client.Currency.Id" />
        /// </summary>
        /// <param name="currencyId">Currency unique identifier</param>
        /// <returns>A <see cref="Client.Currency.Code" /> if found, otherwise null</returns>
        string GetCurrencyCode(int currencyId);

        /// <summary>
        /// Counts products in the given categories.
        /// </summary>
        /// <param name="categoryIds">Categories in which to count products</param>
        /// <returns>A collection of product counts, indexed by category ids</returns>
        Dictionary<Guid, int> GetCategoryProductsCounts(IEnumerable<Guid> categoryIds);

        /// <summary>
        /// Gets a collection of category names, indexed by their unique identifier
        /// </summary>
        /// <param name="productIds">Unique identifiers of the categories to get the names for</param>
        /// <returns>A collection of category names, indexed by their unique identifier</returns>
        Dictionary<Guid, string> GetCategoryNames(IEnumerable<Guid> productIds);

        /// <summary>
        /// Gets several products from their unique identifiers.
        /// </summary>
        /// <param name="productIds">Unique identifiers of the products to get</param>
        /// <returns>A collection of <see cref="BaseProduct"/> instance.</returns>
        IEnumerable<BaseProduct> GetProducts(IEnumerable<Guid> productIds);

        /// <summary>
        /// Gets several catalog categories from their unique identifiers.
        /// </summary>
        /// <param name="categoryIds">Unique identifiers of the categories to get</param>
        /// <returns>A collection of <see cref="Category"/> instance.</returns>
        IEnumerable<Category> GetCategories(IEnumerable<Guid> categoryIds);

        /// <summary>
        /// Gets several catalogs from their unique identifiers.
        /// </summary>
        /// <param name="catalogIds">Unique identifiers of the catalogs to get</param>
        /// <returns>A collection of <see cref="Catalog"/> instance.</returns>
        IEnumerable<Catalog> GetCatalogs(IEnumerable<Guid> catalogIds);
    }
}
