/*
 * Exercises ProductListManager on the sample store that TestStore builds. Each test makes a
 * manager limited to one catalog category, or to the whole list, then calls BuildList through
 * Build with a sort, a page, a page size and a JSON filter set. It then checks the SKUs in order,
 * the count and the filter view models that come back. A fresh manager is made for every BuildList
 * call, so no list state carries from one call to the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using Melreza.WebStore.Client;
using Melreza.WebStore.Yosemite.Web.Runtime.Cache;
using Melreza.WebStore.Yosemite.Web.Runtime.Managers;
using Melreza.WebStore.Yosemite.Web.Runtime.Managers.Filters.Models;
using Xunit;

namespace Melreza.WebStore.Tests
{
    public class ProductListManagerTests
    {
        /// <summary>The product list of a catalog's category, as CatalogController.Category sets it.</summary>
        private static ProductListManager CategoryList(string catalogCode, string categoryCode, ICatalogServiceClient catalogClient = null)
        {
            var store = TestStore.New();
            // When no client is given, one is built over the store's client, deferred through
            // Lazy, and the store's user context manager; only the culture test passes its own.
            catalogClient = catalogClient ?? new EnhancedCatalogServiceClient(new Lazy<IStoreServiceClient>(() => store.StoreClient), store.UserContextManager);
            var manager = new ProductListManager(TestConfig.Yosemite(), store.UserContextManager, catalogClient, new FilterManager(store.Cache, store.UserContextManager, catalogClient), store.Cache);
            // A product is kept when it belongs to the catalog and sits in the category, either
            // directly or, for a variant, through its variable product's categories. The ValueKey
            // pairs "category" with the text "CATALOG/CATEGORY", such as "CAMPING/HOME".
            manager.SetPrimaryFilter(rp => rp.Catalog.Code == catalogCode && (rp.ProductCategories.Any(pc => pc.Category.Code == categoryCode) || (rp as VariantProduct).VariableProduct.ProductCategories.Any(pc => pc.Category.Code == categoryCode)),
                new ValueKey("category", catalogCode + "/" + categoryCode));
            return manager;
        }

        /// <summary>
        /// A null filtersJson hands BuildList null, so no filter applies. Otherwise the JSON text
        /// is UTF-8 encoded and then base64 encoded. The sort expressions that come back are not
        /// used.
        /// </summary>
        private static ProductListManager.ProductList Build(ProductListManager manager, string sortExpression, string sortDirection, int? page, int? pageSize, string filtersJson, out List<object> filterModels)
        {
            IEnumerable<object> models;
            Dictionary<string, string> sortExpressions;
            var list = manager.BuildList(sortExpression, sortDirection, page, pageSize, filtersJson == null ? null : Convert.ToBase64String(Encoding.UTF8.GetBytes(filtersJson)), out models, out sortExpressions);
            filterModels = models.ToList();
            return list;
        }

        private static string[] Skus(ProductListManager.ProductList list)
        {
            return list.Products.Select(p => p.SKU).ToArray();
        }

        [Fact]
        public void ACategoryIsListedSortedAndPagedWithTheDefaultVariantForItsVariableProduct()
        {
            List<object> models;
            // Page 2 of size 4 over the 6 products sorted by price descending holds the fifth and
            // sixth products, JACKET-M and STOVE. The direction "DESC" comes back lower-cased.
            var list = Build(CategoryList("CAMPING", "HOME"), "price", "DESC", 2, 4, null, out models);

            Assert.Equal(6, list.Count);
            Assert.Equal(new[] { "JACKET-M", "STOVE" }, Skus(list));
            Assert.Equal("desc", list.SortDirection);
            // A page past the end is empty rather than the last page.
            Assert.Empty(Build(CategoryList("CAMPING", "HOME"), "price", "desc", 9, 4, null, out models).Products);

            // With no direction, page or page size, the sort is by name ascending and the page
            // size falls back to 12, so all 6 products fit on one page.
            var byName = Build(CategoryList("CAMPING", "HOME"), "name", null, null, null, null, out models);
            Assert.Equal(new[] { "CAMP-KIT", "STOVE", "TENT-2P", "BAG-SLEEP", "TENT-4P", "JACKET-M" }, Skus(byName));
            Assert.Equal(12, byName.PageSize);
        }

        [Fact]
        public void BrandFilterKeepsTheBrandsProductsIncludingVariantsOfTheBrandsVariableProduct()
        {
            List<object> models;
            // The brand model offers a first value that is null or empty, then the brands in name
            // order, with the chosen brand set. JACKET-M stands for Nordpeak's variable product.
            var list = Build(CategoryList("CAMPING", "HOME"), "brand", "asc", 1, 0, "{\"brand\":\"Nordpeak\"}", out models);

            Assert.Equal(new[] { "JACKET-M" }, Skus(list));
            var brandModel = models.OfType<BrandFilterViewModel>().Single();
            Assert.Equal(new[] { "", "Fieldcook", "Nordpeak", "Trailco" }, brandModel.Brands.Select(b => b.Value ?? ""));
            Assert.Equal("Nordpeak", brandModel.Brand);
        }

        [Fact]
        public void CatalogFilterOfTheWholeListKeepsTheProductsOfThatCatalogOnly()
        {
            var store = TestStore.New();
            var catalogClient = new EnhancedCatalogServiceClient(new Lazy<IStoreServiceClient>(() => store.StoreClient), store.UserContextManager);
            // A manager with no primary filter covers the whole list, and the delegate makes a new
            // one for each build.
            Func<ProductListManager> all = () => new ProductListManager(TestConfig.Yosemite(), store.UserContextManager, catalogClient, new FilterManager(store.Cache, store.UserContextManager, catalogClient), store.Cache);
            List<object> models;

            Assert.Equal(new[] { "LAMP-HEAD", "MUG" }, Skus(Build(all(), "name", "desc", null, -1, "{\"catalog\":\"TRAVEL\"}", out models)));
            // The catalog code must match exactly: "CAMP" is not taken as a prefix of CAMPING.
            Assert.Empty(Build(all(), "name", "desc", null, -1, "{\"catalog\":\"CAMP\"}", out models).Products);
        }

        [Fact]
        public void PriceFilterKeepsPricesInRangeOrAVariantOfTheSameProductInRange()
        {
            List<object> models;
            // Prices of the default country (8% tax, not displayed): BAG-SLEEP 129, TENT-2P 199, JACKET-M 89 but JACKET-L 94.
            var list = Build(CategoryList("CAMPING", "HOME"), "price", "asc", null, -1, "{\"price\":{\"min\":\"94\",\"max\":200}}", out models);

            Assert.Equal(new[] { "JACKET-M", "BAG-SLEEP", "TENT-2P" }, Skus(list));
            var priceModel = models.OfType<PriceFilterViewModel>().Single();
            // LowerPrice and UpperPrice span the category's whole price range, 49 to 429, while
            // MinPrice echoes the chosen minimum.
            Assert.Equal(49, priceModel.LowerPrice);
            Assert.Equal(429, priceModel.UpperPrice);
            Assert.Equal(94, priceModel.MinPrice);
        }

        [Fact]
        public void AttributeFiltersOfTheListedProductTypesFilterOnTheirValues()
        {
            List<object> models;
            // Filter keys are attribute codes: COLOR takes a list value, WATERPROOF a boolean as a
            // string, and WEIGHT a range with only a maximum.
            var list = Build(CategoryList("CAMPING", "HOME"), null, null, null, null, "{\"COLOR\":\"GREEN\",\"WATERPROOF\":\"true\",\"WEIGHT\":{\"max\":\"3\"}}", out models);

            Assert.Equal(new[] { "TENT-2P" }, Skus(list));
            // Models come only from attributes of the listed product types: COLOR values carry
            // display text, SIZE has a model, and IMAGE gets none.
            var color = models.OfType<ListFilterViewModel>().First(m => m.Code == "COLOR");
            Assert.Contains(color.Values, v => v.Value == "ORANGE" && v.Text == "Orange");
            Assert.Contains(models.OfType<ListFilterViewModel>(), m => m.Code == "SIZE");
            Assert.DoesNotContain(models.OfType<ListFilterViewModel>(), m => m.Code == "IMAGE");
        }

        [Fact]
        public void PricesAndNamesAreThoseOfTheCatalogClientsCurrencyAndCulture()
        {
            var context = new WebStoreContext(new WebStoreContextSettings(), new ServiceClientFactory(new DefaultBindingFactory(), new DefaultServiceUriResolver()));
            List<object> models;
            // A context with default settings supplies a catalog client for culture 1036, so names
            // and prices come from that client.
            var list = Build(CategoryList("CAMPING", "TENTS", context.GetCatalogClient(1036, 2, 2)), "price", "asc", null, null, null, out models);

            var tent = list.Products.First();
            Assert.Equal("Tente dôme 2 places", tent.Name);
            Assert.Equal(2, tent.PriceWithLowerQuantity.CurrencyId);
            Assert.Equal(189m, tent.PriceWithLowerQuantity.SalePrice);
            // 189 before tax becomes 226.80 with taxes, since 189 × 1.2 = 226.80.
            Assert.Equal(226.80m, tent.PriceWithLowerQuantity.SalePriceIncludingDiscountAndTaxes);
        }
    }
}
