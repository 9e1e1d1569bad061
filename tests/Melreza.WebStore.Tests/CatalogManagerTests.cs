/*
 * Checks what the catalog manager of a new test store returns from the sample data. It covers home
 * products and banners, lookups by code or id, cross-sell and up-sell links, price bounds,
 * standard contents, currencies, password questions, names and category counts. Code turns any
 * product into one comparable string: a variable product's Code, otherwise a reference product's
 * SKU. That lets lists mixing both kinds be compared with plain string arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melreza.WebStore.Client;
using Melreza.WebStore.Client.Server;
using Xunit;

namespace Melreza.WebStore.Tests
{
    public class CatalogManagerTests
    {
        private static string Code(BaseProduct product)
        {
            // A product that is neither variable nor reference makes the cast throw.
            return product is VariableProduct ? ((VariableProduct)product).Code : ((ReferenceProduct)product).SKU;
        }

        [Fact]
        public void HomeProductsAreTheHomeCategoryOfTheShoppersCatalogInOrder()
        {
            var store = TestStore.New();

            var products = store.CatalogManager.GetHomeProducts().ToList();

            // Products come in the home category's order, not sorted, with variable and reference
            // products mixed.
            Assert.Equal(new[] { "TENT-2P", "JACKET", "CAMP-KIT", "STOVE", "BAG-SLEEP", "TENT-4P" }, products.Select(Code));
            Assert.Equal("Trailco", products[0].Brand.Code);
            // A variable product comes with its default variant, the M size of the jacket.
            Assert.Equal("JACKET-M", ((VariableProduct)products[1]).DefaultVariantProduct.SKU);
            // The catalog is part of the cache key: another catalog gets its own home products.
            store.UserContextManager.SetCatalogId(SampleData.Id("catalog", "TRAVEL"));
            Assert.Equal(new[] { "LAMP-HEAD", "MUG" }, store.CatalogManager.GetHomeProducts().Select(Code));
        }

        [Fact]
        public void AProductIsFoundByCatalogCodeThenSkuWithItsVariableProductsVariants()
        {
            var manager = TestStore.New().CatalogManager;

            // The catalog code comes first and the SKU second. A variant's SKU gives a
            // VariantProduct that links back to its variable product.
            var variant = (VariantProduct)manager.GetProduct("CAMPING", "JACKET-L");

            Assert.Equal("Rain jacket", variant.VariableProduct.Name);
            // Variants are sorted by Order to S, M, L, which differs from the alphabetical order
            // of their SKUs.
            Assert.Equal(new[] { "JACKET-S", "JACKET-M", "JACKET-L" }, variant.VariableProduct.VariantProducts.OrderBy(v => v.Order).Select(v => v.SKU));
            // The lookup by id returns the very same object as the lookup by code.
            Assert.Same(variant, manager.GetProduct(SampleData.Id("product", "JACKET-L")));
            // The arguments in the other order, a SKU of another catalog, or a variable product's id find nothing.
            Assert.Null(manager.GetProduct("JACKET-L", "CAMPING"));
            Assert.Null(manager.GetProduct("TRAVEL", "TENT-2P"));
            Assert.Null(manager.GetProduct(SampleData.Id("product", "JACKET")));
        }

        [Fact]
        public void CrossSellAndUpSellAreTheProductsLinksOfTheirKindInOrder()
        {
            var manager = TestStore.New().CatalogManager;
            var tent = SampleData.Id("product", "TENT-2P");

            // Cross-sell links come in their set order, and only links of their own kind, so the
            // up-sell tent is not among them.
            Assert.Equal(new[] { "BAG-SLEEP", "STOVE" }, manager.GetCrossSell(tent).Select(l => Code(l.LinkedProduct)));
            Assert.Equal(new[] { "TENT-4P" }, manager.GetUpSell(tent).Select(l => Code(l.LinkedProduct)));
        }

        [Fact]
        public void PriceBoundsOfAVariableProductSpanItsVariantsPricesAndAreNullForAnyOtherProduct()
        {
            var manager = TestStore.New().CatalogManager;

            var bounds = manager.GetPriceBounds(SampleData.Id("product", "JACKET"));

            // Min and max span the prices of the jacket's variants, 89 to 94.
            Assert.Equal(89m, bounds.Min);
            Assert.Equal(94m, bounds.Max);
            // A reference product and an unknown id both give null, not a zero range.
            Assert.Null(manager.GetPriceBounds(SampleData.Id("product", "TENT-2P")));
            Assert.Null(manager.GetPriceBounds(Guid.NewGuid()));
        }

        [Fact]
        public void HomeBannersAndACategorysBannersComeWithTheirImages()
        {
            var manager = TestStore.New().CatalogManager;
            bool noContentItems;

            var home = manager.GetHomeBanners(out noContentItems).ToList();

            // noContentItems is false, since the content type is present.
            Assert.False(noContentItems);
            Assert.Equal(new[] { "SUMMER", "KIT" }, home.Select(b => b.Code));
            // Every home banner comes with an image path.
            Assert.All(home, b => Assert.NotNull(b.Image.Path));
            var shelter = manager.GetCategoryBanners(SampleData.Id("category", "CAMPING/SHELTER"), out noContentItems).Single();
            Assert.Equal("SHELTER", shelter.Code);
            Assert.NotNull(shelter.Image);
            // A category with no banners gives an empty sequence, not null.
            Assert.Empty(manager.GetCategoryBanners(SampleData.Id("category", "CAMPING/TENTS"), out noContentItems));
        }

        [Fact]
        public void AStandardContentIsFoundByCodeAndAnUnknownCodeGivesNullWithTheContentTypePresent()
        {
            var manager = TestStore.New().CatalogManager;
            bool noContentItems;

            Assert.Equal("Terms and conditions", manager.GetStandardContent("TERMS", out noContentItems).Title);
            // An unknown code gives null while noContentItems stays false. The null therefore
            // means a missing content, not a missing content type.
            Assert.Null(manager.GetStandardContent("NONE", out noContentItems));
            Assert.False(noContentItems);
        }

        [Fact]
        public void UnknownCurrenciesGiveNullAndPasswordQuestionsAreSortedByText()
        {
            var manager = TestStore.New().CatalogManager;

            // Currencies are found by code or by id, and an unknown value of either gives null.
            Assert.Equal(2, manager.GetCurrency("EUR").CurrencyId);
            Assert.Equal("USD", manager.GetCurrencyCode(1));
            Assert.Null(manager.GetCurrency("XYZ"));
            Assert.Null(manager.GetCurrency(99));
            Assert.Null(manager.GetCurrencyCode(99));
            // Questions are sorted by their text, which the test expects to give the codes CITY,
            // PET, SCHOOL.
            Assert.Equal(new[] { "CITY", "PET", "SCHOOL" }, manager.GetPasswordQuestions().Select(q => q.Code));
        }

        [Fact]
        public void AVariantIsNamedAndCategorizedAfterItsVariableProductAndUnknownCategoriesCountZero()
        {
            var manager = TestStore.New().CatalogManager;
            var ids = new[] { SampleData.Id("product", "JACKET-S"), SampleData.Id("product", "MUG") };
            var clothing = SampleData.Id("category", "CAMPING/CLOTHING");

            // A variant is named after its variable product, while a reference product keeps its
            // own name.
            Assert.Equal(new Dictionary<Guid, string> { { ids[0], "Rain jacket" }, { ids[1], "Enamel mug" } }, manager.GetProductNames(ids));
            // Category names are keyed by product id, the variant getting the category of its
            // variable product.
            Assert.Equal("Clothing", manager.GetCategoryNames(ids)[ids[0]]);
            // No ids give an empty dictionary.
            Assert.Empty(manager.GetProductNames(new Guid[0]));
            var counts = manager.GetCategoryProductsCounts(new[] { clothing, Guid.NewGuid() });
            // An unknown category counts 0 instead of being left out, and the test expects the
            // counts in the order the ids were asked.
            Assert.Equal(new[] { 1, 0 }, counts.Values);
        }
    }
}
