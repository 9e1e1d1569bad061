using System;
using System.Collections.Generic;
using System.Linq;
using Melreza.WebStore.Client;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers
{
    public partial class CatalogManager : ICatalogManager
    {
        /// <inheritdoc/>
        public IEnumerable<BaseProduct> GetProducts(IEnumerable<Guid> productIds)
        {
            // Eager-load related data in one request; "as" casts pick navigation paths for each
            // product subtype. A variant gets its parent's brand and attribute values, but no
            // parent price is included.
            var productsQueryable = _catalogServiceClient.Products.Include(p => p.Brand).Include(p => p.AttributeValues.Select(av => av.Files)).Include(p => p.AttributeValues.Select(av => av.Attribute)).
                Include(p => ((p as ReferenceProduct).PriceWithLowerQuantity)).
                Include(p => ((p as VariableProduct).DefaultVariantProduct.Brand)).Include(p => ((p as VariableProduct).DefaultVariantProduct.AttributeValues.Select(av => av.Files))).Include(p => ((p as VariableProduct).DefaultVariantProduct.AttributeValues.Select(av => av.Attribute))).
                Include(p => ((p as VariableProduct).DefaultVariantProduct.PriceWithLowerQuantity)).
                Include(p => ((p as VariantProduct).VariableProduct.Brand)).Include(p => ((p as VariantProduct).VariableProduct.AttributeValues.Select(av => av.Files))).Include(p => ((p as VariantProduct).VariableProduct.AttributeValues.Select(av => av.Attribute)));

            // ToArray runs the query once. An empty id set yields an empty array, and duplicate
            // ids still return each product once.
            return productsQueryable.Where(p => productIds.Contains(p.ProductId)).ToArray();
        }

        /// <inheritdoc />
        public IEnumerable<Category> GetCategories(IEnumerable<Guid> categoryIds)
        {
            // Join emits one category per matching id, so duplicate ids give duplicate categories.
            // Offline categories are dropped after the join.
            return
                GetCatalogs()
                    .SelectMany(c => c.Categories)
                    .Join(
                        categoryIds,
                        c => c.CategoryId,
                        cid => cid,
                        (c, cid) => c).Where(c => c.IsOnline)
                    .ToArray();

        }
        
        /// <inheritdoc />
        public IEnumerable<Catalog> GetCatalogs(IEnumerable<Guid> catalogIds)
        {
            // Duplicate ids give duplicate catalogs, and no online filter applies here.
            return
                GetCatalogs()
                    .Join(catalogIds,
                          c => c.CatalogId,
                          cid => cid, (c, cid) => c)
                    .ToArray();
        }
    }
}
