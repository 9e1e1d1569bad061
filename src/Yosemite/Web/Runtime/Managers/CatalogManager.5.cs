using System.Collections.Generic;
using System.Linq;
using Melreza.WebStore.Client;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers
{
    public partial class CatalogManager : ICatalogManager
    {
        private IEnumerable<BaseProduct> GetHomeProducts()
        {
            // Eager-loads the product graph so the caller gets brands, attribute files and prices
            // without further service round trips. The casts reach members that exist only on
            // reference or variable products, and the variant paths fill the default variant shown
            // in a variable product's place.
            return
                _catalogServiceClient.CategoryProducts.Include(p => p.Product.Brand)
                    .Include(p => p.Product.AttributeValues.Select(av => av.Files))
                    .Include(p => p.Product.AttributeValues.Select(av => av.Attribute))
                    .Include(p => (p.Product as ReferenceProduct).PriceWithLowerQuantity)
                    .Include(p => (p.Product as VariableProduct).DefaultVariantProduct.Brand)
                    .Include(p => (p.Product as VariableProduct).DefaultVariantProduct
                        .PriceWithLowerQuantity)
                    .Include(p => (p.Product as VariableProduct).DefaultVariantProduct.AttributeValues
                        .Select(av => av.Files))
                    .Include(
                        p =>
                            (p.Product as VariableProduct).DefaultVariantProduct.AttributeValues.Select(av => av.Attribute))
                    .Where(
                        cp =>
                            cp.Category.Code == _yosemiteConfiguration.HomeCategory &&
                            cp.Category.CatalogId == _userContextManager.CatalogId && cp.Product.IsOnline)
                    .OrderBy(cp => cp.Order)
                    .Take(15)
                    .ToList()
                    .Select(cp => cp.Product)
                    .ToList();
        }

        private IEnumerable<Carrier> GetCarriers()
        {
            return _catalogServiceClient.Carriers.Include(c => c.File).ToList();
        }

        private IEnumerable<Reinsurance_Block> GetReinsuranceBlocks()
        {
            // Status 0 selects the rows treated as active; the same filter applies to banners and
            // password questions.
            return _catalogServiceClient.Reinsurance_Block.Include(rb => rb.Image).Where(rb => rb.Status == 0).ToList();
        }

        private IEnumerable<Home_Banner> GetHomeBanners()
        {
            return _catalogServiceClient.Home_Banner.Include(hb => hb.Image).Where(hb => hb.Status == 0).ToList();
        }

        private IEnumerable<Password_Question> GetPasswordQuestions()
        {
            // Questions are sorted by their text so the list is listed alphabetically.
            return
                _catalogServiceClient.Password_Question.Where(pq => pq.Status == 0).OrderBy(pq => pq.Question).ToList();
        }

        private class NoContentItemResult
        {
        }
    }
}
