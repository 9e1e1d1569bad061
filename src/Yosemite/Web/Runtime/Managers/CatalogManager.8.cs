using Melreza.WebStore.Client;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers
{
    public partial class CatalogManager
    {
        /// <summary>
        /// Get all the Product links of the specified product
        /// </summary>
        /// <param name="productId">Specified product's guid</param>
        /// <returns>ProductLinks of the specified product</returns>
        public IEnumerable<ProductLink> GetProductLinks(Guid productId)
        {
            // Both the reference and the variable shapes are included so either kind of linked
            // product arrives with its brand, attribute files, attributes and lowest-quantity
            // price in this one call.
            return _catalogServiceClient
                .ProductLinks
                .Include(pl => pl.LinkedProduct.Brand)
                .Include(pl => (pl.LinkedProduct as ReferenceProduct).AttributeValues.Select(av => av.Files))
                .Include(pl => (pl.LinkedProduct as ReferenceProduct).AttributeValues.Select(av => av.Attribute))
                .Include(pl => (pl.LinkedProduct as ReferenceProduct).PriceWithLowerQuantity)
                .Include(pl => (pl.LinkedProduct as VariableProduct).DefaultVariantProduct.Brand)
                .Include(pl => (pl.LinkedProduct as VariableProduct).DefaultVariantProduct.AttributeValues.Select(av => av.Files))
                .Include(pl => (pl.LinkedProduct as VariableProduct).DefaultVariantProduct.AttributeValues.Select(av => av.Attribute))
                .Include(pl => (pl.LinkedProduct as VariableProduct).DefaultVariantProduct.PriceWithLowerQuantity)
                .Where(cspl => cspl.ProductId == productId && cspl.LinkedProduct.IsOnline)
                .OrderBy(cspl => cspl.Order)
                .ToList();
        }

        /// <summary>
        /// Get the display names of the specified products
        /// </summary>
        /// <param name="productIds">Specified products' guid</param>
        /// <returns>Dictionary key is the id of the product, value is the display name of the product</returns>
        public Dictionary<Guid, string> GetProductsDisplayName(IEnumerable<Guid> productIds)
        {
            // An empty id list returns an empty dictionary without querying, since no condition
            // would be built.
            if (productIds.Any())
            {
                var condition = GetProductIdsCondition(productIds);

                // Ids the catalog does not return are absent from the dictionary; a duplicate
                // product id would make ToDictionary throw.
                var query = _catalogServiceClient
                    .Products
                    .Where(condition)
                    .Select(p => new 
                    {
                        ProductId = p.ProductId,
                        BaseProduct = p is VariantProduct ? (p as VariantProduct).VariableProduct : p,
                        CodeOrSKU = p is VariableProduct ? (p as VariableProduct).Code : (p as ReferenceProduct).SKU
                    });

                // A variant takes its name from its variable product, so variants of one product
                // share a display name; when that name is null or empty the code or SKU is used,
                // which may itself be null.
                return query.ToDictionary(o => o.ProductId, o => string.IsNullOrEmpty(o.BaseProduct.Name) ? o.CodeOrSKU : o.BaseProduct.Name);
            }
            else
            {
                return new Dictionary<Guid, string>();
            }
        }
    }
}
