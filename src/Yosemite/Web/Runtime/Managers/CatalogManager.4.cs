using System;
using System.Collections.Generic;
using System.Linq;
using Melreza.WebStore.Client;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers
{
    public partial class CatalogManager : ICatalogManager
    {
        /// <summary>
        /// Returns every catalog product with brand, categories, lowest-quantity price and
        /// attribute values with their attributes and files already loaded, for both reference and
        /// variable products.
        /// </summary>
        private IEnumerable<BaseProduct> GetProductsWithAttributes()
        {
            // A variable product's own fields are not loaded here, only its default variant's; the
            // filter keeps a product only when an order-0 category is online under an online
            // parent coded "root".
            return
                _catalogServiceClient.Products.Include(p => p.Brand)
                    .Include(p => p.ProductCategories)
                    .Include(p => (p as ReferenceProduct).PriceWithLowerQuantity)
                    .Include(p => (p as ReferenceProduct).AttributeValues.Select(av => av.Attribute))
                    .Include(p => (p as ReferenceProduct).AttributeValues.Select(a => a.Files))
                    .Include(p => (p as VariableProduct).DefaultVariantProduct.Brand)
                    .Include(p => (p as VariableProduct).DefaultVariantProduct.PriceWithLowerQuantity)
                    .Include(p => (p as VariableProduct).DefaultVariantProduct.AttributeValues.Select(av => av.Attribute))
                    .Include(p => (p as VariableProduct).DefaultVariantProduct.AttributeValues.Select(av => av.Files))
                    .Where(p => p.ProductCategories.Any(pc => pc.Order == 0 && pc.Product.IsOnline && pc.Category.IsOnline && pc.Category.ParentCategoryHierarchies.Any(pch=> pch.ParentCategory.IsOnline && pch.ParentCategory.Code == "root")))
                    .ToList();
        }
    }
}
