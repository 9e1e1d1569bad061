using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using Melreza.WebStore.Client;
using Melreza.WebStore.Services.Contract.Data.Catalog;
using Melreza.WebStore.Yosemite.Web.Models.Catalog;
using Melreza.WebStore.Yosemite.Web.Models.Vendor;
using Melreza.WebStore.Yosemite.Web.Runtime.Configuration;
using Melreza.WebStore.Yosemite.Web.Runtime.Extensions;
using Category = Melreza.WebStore.Client.Category;
using client = Melreza.WebStore.Client;
using Melreza.WebStore.Yosemite.Web.Models.Shared;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers
{
    /// <summary>
    /// Represents a manager that provides useful methods for SEO.
    /// </summary>
    public class SEOManager : ISEOManager
    {
        private readonly ICatalogManager _catalogManager;
        private readonly YosemiteConfiguration _configuration;
        private readonly IUserContextManager _userContextManager;
        private readonly IStoreContextManager _storeContextManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="SEOManager"/> class.
        /// </summary>
        /// <param name="userContextManager">The user context manager.</param>
        /// <param name="catalogManager">The catalog manager.</param>
        /// <param name="storeContextManager">The store context manager.</param>
        /// <param name="configuration">The configuration.</param>
        public SEOManager(IUserContextManager userContextManager, ICatalogManager catalogManager, IStoreContextManager storeContextManager, YosemiteConfiguration configuration)
        {
            _configuration = configuration;
            _catalogManager = catalogManager;
            _userContextManager = userContextManager;
            _storeContextManager = storeContextManager;
        }

        /// <summary>
        /// Transforms the specified html text to a text.
        /// </summary>
        /// <param name="value">The html text.</param>
        /// <returns>A text.</returns>
        public string ToText(string value)
        {
            /* Pass null for max length - This calls the other overloaded method, but passes NULL for the maxLength
             */ 
            return this.ToText(value, null); 
        }

        /// <summary>
        /// Transforms the specified html text to a text.
        /// </summary>
        /// <param name="value">The html text.</param>
        /// <param name="maxLength">The maximum length of the text value.</param>
        /// <returns>A text.</returns>
        public string ToText(string value, int? maxLength)
        {
            // Null and empty input both give an empty string, so callers never receive null from
            // this method.
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            /* Regular expression to find HTML Tags.
             * Removes all HTML Tags, replaces it with empty char. 
             */ 
            value = _tag.Replace(value, string.Empty);

            /* Replace consecutive white space characters with a single whitespace character
             * as long as _spacesRegex.IsMatch(value) returns true.
             */
            while (_spacesRegex.IsMatch(value))
            {
               // Each pass turns every pair of whitespace characters into one space, so a run of
               // five becomes three, then two, then one; the loop stops only when no two
               // whitespace characters remain side by side.
               value = _spacesRegex.Replace(value, " ");
            }

            /* If MaxLength is provided and is lower than the length of the input string,
             * then return a substring based on the max length.
             */ 
            if (maxLength != null && value.Length > maxLength.Value)
            {
                // The cut counts characters after tag removal and whitespace collapsing, so a 250
                // limit can still split a word or an entity such as "&amp;".
                value = value.Substring(0, maxLength.Value);
            }
            return value;
        }

        /// <summary>
        /// Gets the data of an open graph object.
        /// </summary>
        /// <param name="type">The type of the object.</param>
        /// <param name="title">The title of the object.</param>
        /// <param name="description">The description of the object.</param>
        /// <param name="imagePath">The image path of the object.</param>
        /// <returns>The open graph object.</returns>
        public OpenGraphViewModel GetOpenGraphModel(string type, string title, string description, string imagePath)
        {
            // Url and Culture come from the current request and thread, so this must run inside a
            // request; Culture turns a name like "fr-FR" into "fr_FR".
            return new OpenGraphViewModel
            {
                Type = type,
                Title = title,
                ImagePath = imagePath,
                Description = description,
                SiteName = Resources.Views.Shared.Branding.StoreName,
                Url = HttpContext.Current.Request.Url.AbsoluteUri,
                Culture = Thread.CurrentThread.CurrentCulture.Name.Replace('-', '_'),
            };
        }

        /// <summary>
        /// Gets the product SEO model.
        /// </summary>
        /// <param name="product">The product.</param>
        /// <param name="ancestor">The ancestor.</param>
        /// <returns>The view model.</returns>
        public Models.Catalog.ProductSEOViewModel GetProductSEO(ReferenceProduct product, AncestorViewModel ancestor)
        {
            string title, description;

            // Ienumerable for meta data, declared but not defined here.
            System.Collections.Generic.IEnumerable<client.Metadata> metadatas = null;
            // Whether an ancestor is present decides both the title layout and whether the
            // description comes from the long description or from formatted names.
            bool isAncestorNull = ancestor == null;

            // Getting the base product object by using the custom extension method.
            var baseProduct = product.GetBaseProduct();

            ProductSEOViewModel.SchemaOrgViewModel.OfferViewModel offer = null;
            ProductSEOViewModel.SchemaOrgViewModel.AggregateOfferViewModel aggregateOffer = null;

            // Uses the product extension method to get the image of the product.
            string imagePath = product.GetImage().Path;

            /* Takes the currencies of the default store context whose CurrencyId
             * equals the UserContextManager.CurrencyId,
             * selects their Code and keeps the first one.
             */ 
            string priceCurrency = _storeContextManager.DefaultStoreContext.AvailableCurrencies.Where((ac) => ac.CurrencyId == _userContextManager.CurrencyId).Select((ac) => ac.Code).FirstOrDefault();

            
            /* Conditional behavior based on the nature of Product Recieved
             */ 

            //-- Condition 1
            if (product is ExtendedVariantProduct)
            {
                // A variant gets an aggregate offer spanning the price bounds of its variable
                // product, with one offer per variant; standard and bundle products get a single
                // offer instead.
                var variant = product as ExtendedVariantProduct;
                PriceBounds priceBounds = _catalogManager.GetPriceBounds(variant.VariableProductId);
                metadatas = variant.Metadatas;
                aggregateOffer = 

                    new ProductSEOViewModel.SchemaOrgViewModel.AggregateOfferViewModel 
                    { 
                        LowPrice = priceBounds.Min, 
                        HighPrice = priceBounds.Max, 
                    
                        // Count the number of variant products associated with the variable product
                        OfferCount = variant.VariableProduct.VariantProducts.Count() 
                    
                    };
            }

            //-- if 'product' is standard product- check is enough as is already checked that product is not variant product
            else if (product is ExtendedStandardProduct)
            {
                metadatas = (product as ExtendedStandardProduct).Metadatas;
                offer = 
                    new ProductSEOViewModel.SchemaOrgViewModel.OfferViewModel 
                    { 
                        Price = _userContextManager.DisplayTax  ? product.PriceWithLowerQuantity.SalePriceIncludingTaxes : product.PriceWithLowerQuantity.SalePrice 
                    };
            }
            
            else if (product is ExtendedBundleProduct)
            {
                metadatas = (product as ExtendedBundleProduct).Metadatas;
                offer =
                    new ProductSEOViewModel.SchemaOrgViewModel.OfferViewModel
                    {
                        Price = _userContextManager.DisplayTax ? product.PriceWithLowerQuantity.SalePriceIncludingTaxes : product.PriceWithLowerQuantity.SalePrice
                    };
            }


            // Any other product type leaves metadatas null, so it is replaced by an empty sequence
            // and the fallback title and description are used.
            metadatas = metadatas ?? Enumerable.Empty<client.Metadata>();
            var metadata = metadatas.FirstOrDefault();

            // Add check for the case where product has a meta data and its status explciitly set to IsActive. 
            if (metadata != null && metadata.Status == client.MetadataStatus.IsActive)
            {
                title = metadata.Title;
                description = metadata.Description;
            }
            else
            {
                const string titleNoBrand = "{0} - {1}";
                const string titleSKUAndNoBrand = "{0} - {1} - {2}";
                const string titleAndSKUAndBrand = "{0} - {1} - {2} - {3}";

                /* Calculating the title and description here,
                 * based on the brand association of the product.
                 */ 
                if (baseProduct.Brand == null)
                {
                    // Without an ancestor the title is "Name - StoreName"; with one it is "Name -
                    // SKU - AncestorName".
                    title = isAncestorNull ?  
                        string.Format(titleNoBrand, baseProduct.Name, Resources.Views.Shared.Branding.StoreName) : 
                        string.Format(titleSKUAndNoBrand, baseProduct.Name, product.SKU, ancestor.Name);

                    description = isAncestorNull ? 
                        this.ToText(this.ToText(baseProduct.LongDescription), 250) : 
                        string.Format(titleNoBrand, baseProduct.Name, ancestor.Name);
                }
                else
                {
                    // With an ancestor this gives e.g. "Chair - C-100 - ACME - Living room" for
                    // name, SKU, brand code and ancestor name.
                    title = isAncestorNull ? 
                        string.Format(titleSKUAndNoBrand, baseProduct.Name, baseProduct.Brand.Code, Resources.Views.Shared.Branding.StoreName) : 
                        string.Format(titleAndSKUAndBrand, baseProduct.Name, product.SKU, baseProduct.Brand.Code, ancestor.Name);
                
                    description = isAncestorNull ? 
                        this.ToText(this.ToText(baseProduct.LongDescription), 250) : 
                        string.Format(titleAndSKUAndBrand, baseProduct.Name, product.SKU, baseProduct.Brand.Code, ancestor.Name);
                }
            }

            var model = new ProductSEOViewModel
            {
                Title = title,
                Description = description
            };
            // The schema markup below reuses the Open Graph URL and image path so both describe
            // the same page and picture.
            model.OpenGraph = this.GetOpenGraphModel("product", model.Title, model.Description, imagePath);

            /* Here we make use of the values already evaluated above for the OpenGraph property.
             */
            model.SchemaOrg = new ProductSEOViewModel.SchemaOrgViewModel
            {
                Offer = offer,
                SKU = product.SKU,
                Name = baseProduct.Name,
                Url = model.OpenGraph.Url,
                PriceCurrency = priceCurrency,
                AggregateOffer = aggregateOffer,
                Description = product.LongDescription,
                ImagePath = model.OpenGraph.ImagePath,
                BrandCode = baseProduct.Brand == null ? null : baseProduct.Brand.Code
            };

            return model;
        }

        /// <summary>
        /// Gets the brand SEO model.
        /// </summary>
        /// <param name="brandCode">The brand code.</param>
        /// <returns>The view model.</returns>
        public ProductListSEOViewModel GetBrandSEO(string brandCode)
        {
            var model = new ProductListSEOViewModel();

            // Get the brand with the passed brandCode from the catalog manager.
            var brand = _catalogManager.GetBrand(brandCode);
            if (brand != null)
            {
                if (brand is ExtendedBrand)
                {
                    var extendedBrand = brand as ExtendedBrand;

                    // Use the first metadata of the brand when it is active.
                    var metadata = (extendedBrand.Metadatas ?? Enumerable.Empty<client.Metadata>()).FirstOrDefault();
                    if (metadata != null && metadata.Status == client.MetadataStatus.IsActive)
                    {
                        model.Title = metadata.Title;
                        model.Description = metadata.Description;
                    }
                }

                // The fallback also applies when active metadata has an empty title, not only when
                // no metadata exists.
                if (string.IsNullOrEmpty(model.Title))
                {
                    // Falls back to "StoreName - BrandCode"; the description uses the same text.
                    model.Title = string.Format("{0} - {1}", Resources.Views.Shared.Branding.StoreName, brand.Code);
                }
                if (string.IsNullOrEmpty(model.Description))
                {
                    model.Description = string.Format("{0} - {1}", Resources.Views.Shared.Branding.StoreName, brand.Code);
                }

                // Get open graph object model
                model.OpenGraph = this.GetOpenGraphModel("article", model.Title, model.Description, brand.LogoFile == null ? null : brand.LogoFile.Path);
            }

            // Brand wasnt availble return empty model
            return model;
        }
        
        /// <summary>
        /// Gets the catalog SEO model.
        /// </summary>
        /// <param name="catalog">The catalog.</param>
        /// <returns>The view model.</returns>
        public ProductListSEOViewModel GetCatalogSEO(client.Catalog catalog)
        {
            var model = new ProductListSEOViewModel();            
            // The first picture file, if any, becomes the Open Graph image; otherwise the image
            // path stays null.
            var imagePath = catalog.Files.Where(f => f.Type == client.FileType.Picture).Select(f => f.Path).FirstOrDefault();

            if (catalog is client.ExtendedCatalog)
            {
                var extendedCatalog = catalog as client.ExtendedCatalog;

                // Use the first metadata of the catalog when it is active.
                var metadata = (extendedCatalog.Metadatas ?? Enumerable.Empty<client.Metadata>()).FirstOrDefault();
                if (metadata != null && metadata.Status == client.MetadataStatus.IsActive)
                {
                    model.Title = metadata.Title;
                    model.Description = metadata.Description;
                }
            }

            if (string.IsNullOrEmpty(model.Title))
            {
                // The name is used when present, otherwise the code; the description likewise
                // falls back from short description to code.
                model.Title = string.Format("{0} - {1}", Resources.Views.Shared.Branding.StoreName, string.IsNullOrEmpty(catalog.Name) ? catalog.Code : catalog.Name);
            }
            if (string.IsNullOrEmpty(model.Description))
            {
                model.Description = string.Format("{0} - {1}", Resources.Views.Shared.Branding.StoreName, string.IsNullOrEmpty(catalog.ShortDescription) ? catalog.Code : catalog.ShortDescription);
            }

            model.OpenGraph = this.GetOpenGraphModel("article", model.Title, model.Description, imagePath);
            return model;
        }

        /// <summary>
        /// Gets the category SEO model.
        /// </summary>
        /// <param name="catalogId">The catalog identifier.</param>
        /// <param name="categoryCode">The category code.</param>
        /// <returns>The view model.</returns>        
        public ProductListSEOViewModel GetCategorySEO(Guid? catalogId, string categoryCode)
        {
            var model = new ProductListSEOViewModel();

            /* Takes the catalogs matching the catalogId
             * and finds the first category which matches the categoryCode.
             */ 
            var category = _catalogManager.GetCatalogs().Where(c => c.CatalogId == catalogId).SelectMany(c => c.Categories).FirstOrDefault(c => string.Equals(c.Code, categoryCode, StringComparison.OrdinalIgnoreCase));
            if (category != null)
            {
                var imagePath = category.Files.Where(f => f.Type == client.FileType.Picture).Select(f => f.Path).FirstOrDefault();
                // The configured home category is tagged as a "website" page for Open Graph; every
                // other category is an "article".
                var pageType = string.Equals(categoryCode,  _configuration.HomeCategory, StringComparison.OrdinalIgnoreCase) ? "website" : "article"; // website : Home Page

                if (category is ExtendedCategory)
                {
                    var extendedCategory = category as ExtendedCategory;

                    // Use the first metadata of the category when it is active.
                    var metadata = (extendedCategory.Metadatas ?? Enumerable.Empty<client.Metadata>()).FirstOrDefault();
                    if (metadata != null && metadata.Status == client.MetadataStatus.IsActive)
                    {
                        model.Title = metadata.Title;
                        model.Description = metadata.Description;
                    }
                }

                if (string.IsNullOrEmpty(model.Title))
                {                    
                    model.Title = string.Format("{0} - {1}", Resources.Views.Shared.Branding.StoreName, string.IsNullOrEmpty(category.Name) ? category.Code : category.Name);
                }
                if (string.IsNullOrEmpty(model.Description))
                {
                    // The short description may hold HTML, so it is reduced to text before being
                    // put in the description.
                    var shortDescription = ToText(category.ShortDescription);
                    model.Description = string.Format("{0} - {1}", Resources.Views.Shared.Branding.StoreName, string.IsNullOrEmpty(shortDescription) ? category.Code : shortDescription);
                }

                model.OpenGraph = this.GetOpenGraphModel(pageType, model.Title, model.Description, imagePath);
            }

            // Category not found return Empty ProductListSEOViewModel
            return model;
        }

        /// <summary>
        /// Gets the standard content SEO model.
        /// </summary>
        /// <param name="content">The standard content.</param>
        /// <returns>The view model.</returns>
        public StandardContentSEOViewModel GetStandardContentSEO(StandardContent content)
        {
            return new StandardContentSEOViewModel
            {
                MetaTitle = string.IsNullOrEmpty(content.MetaTitle) ? (string.Format("{0} - {1}", Resources.Views.Shared.Branding.StoreName, content.Title)) : content.MetaTitle,
                MetaDescription = string.IsNullOrEmpty(content.MetaDescription) ? (string.IsNullOrEmpty(content.Subtitle) ? ToText(content.Content, 200) : content.Subtitle) : content.MetaDescription,
            };
        }

        /// <summary>
        /// Regular expression used to find HTML tags.
        /// </summary>
        private static Regex _tag = new Regex(@"\<[^\>]+\>", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);
        
        /// <summary>
        /// Regular expression used to find spaces that can be removed.
        /// </summary>
        private static Regex _spacesRegex = new Regex(@"\s{2}", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);


    }
}
