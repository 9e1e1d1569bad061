namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers
{
    using Ninject;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Interfaces;
    using Client;

    public partial class CatalogManager : ICatalogManager
    {
        /// <summary>
        /// An empty input returns an empty dictionary without querying the service. A variant takes
        /// its category from its variable product, and a product without categories maps to null.
        /// </summary>
        public Dictionary<Guid, string> GetProductCategories(IEnumerable<Guid> productIds)
        {
            // Tous les produits, même ceux non associés à des catégories, sont retournés par la requête.
            return productIds.Any() ?
                    this._catalogServiceClient.Products
                        .Where(this.GetProductIdsCondition(productIds))
                        .Select(p => new
                        {
                            ProductId = p.ProductId,
                            BaseProduct = p is VariantProduct ? ((VariantProduct)p).VariableProduct : p
                        })
                        .Select(o => new
                        {
                            ProductId = o.ProductId,
                            CategoryName = o.BaseProduct.ProductCategories
                                            .Select(pc => pc.Category)
                                            .Select(c => (String.IsNullOrEmpty(c.Name)) ? c.Code : c.Name)
                                            .FirstOrDefault()
                        })
                        .ToDictionary(o => o.ProductId, o => o.CategoryName) :
                    new Dictionary<Guid, string>();
        }

        /// <summary>
        /// The image is loaded with each banner, and only banners with status Ok are returned.
        /// </summary>
        public IEnumerable<Category_Banner> GetBanners(Guid categoryId)
        {
            return this._catalogServiceClient.Category_Banner
                    .Include(cb => cb.Image)
                    .OfType<CatalogCategoryCategory_Banner>()
                    .Where(cb => cb.CatalogCategory_AssociationId == categoryId && cb.Status == StatusType.Ok)
                    .ToList();
        }

        /// <summary>
        /// Returns null when no content with status Ok has this code.
        /// </summary>
        public StandardContent GetStandardContent(string code)
        {
            return this._catalogServiceClient.StandardContents.FirstOrDefault(sc => sc.Code == code && sc.Status == StatusType.Ok);
        }

        /// <summary>
        /// Returns null when no currency has this id.
        /// </summary>
        public string GetCurrencyCode(int currencyId)
        {
            return this._catalogServiceClient.Currencies
                    .Where(c => c.CurrencyId == currencyId)
                    .Select(c => c.Code)
                    .FirstOrDefault();
        }

        public Currency GetCurrency(string code)
        {
            return this._catalogServiceClient.Currencies.FirstOrDefault(c => c.Code == code);
        }

        public Currency GetCurrency(int currencyId)
        {
            return this._catalogServiceClient.Currencies.FirstOrDefault(c => c.CurrencyId == currencyId);
        }

        public Dictionary<Guid, int> GetCategoryProductsCounts(IEnumerable<Guid> categoryIds)
        {
            // Counts are fetched in one query and materialized once, so the per-id lookup below
            // runs in memory.
            var categoryProductsCounts = this._catalogServiceClient.Categories
                    .Where(c => categoryIds.Contains(c.CategoryId))
                    .Select(c => new
                    {
                        CategoryId = c.CategoryId,
                        Count = c.CategoryProducts.Count()
                    }).ToArray();
            // Every requested id gets an entry, and an id with no matching category maps to 0. A
            // duplicate id in the input makes ToDictionary throw.
            return categoryIds.ToDictionary(cid => cid, cid => categoryProductsCounts.Where(o => o.CategoryId == cid).Select(o => o.Count).FirstOrDefault());
        }
    }
}
