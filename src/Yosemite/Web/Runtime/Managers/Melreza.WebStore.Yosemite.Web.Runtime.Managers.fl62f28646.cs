#pragma warning disable 1591

using System.Linq;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers {
    
    
    /// <summary>
    /// CatalogManager
    /// </summary>
    public partial class CatalogManager : ICatalogManager {
        
        /// <summary>
        /// This holds the state for one price lookup: the owning manager, whose service client is
        /// queried, and the variable product's id.
        /// </summary>
        private sealed class PriceBoundsQuery {
            
            public CatalogManager catalogManager;
            
            public System.Guid productId;
            
            /// <summary>
            /// GetPriceBounds
            /// </summary>
            public PriceBounds GetPriceBounds() {
                // DefaultIfEmpty(0m) makes a variable product with no variants or no prices report
                // Min = Max = 0 rather than fail inside Min/Max. If no VariableProduct has this
                // productId, FirstOrDefault returns null and the next statement throws.
                var bounds = this.catalogManager._catalogServiceClient.Products.OfType<Melreza.WebStore.Client.VariableProduct>()
                    .Where(v => v.ProductId == productId)
                    .Select(v => v.VariantProducts.SelectMany(vp => vp.Prices).Select(p => p.SalePriceIncludingDiscount).DefaultIfEmpty(0m))
                    .Select(p => new { Min = p.Min(), Max = p.Max() })
                    .FirstOrDefault();
                return new PriceBounds {
                            Min = bounds.Min,
                            Max = bounds.Max};
            }
        }
    }
}
