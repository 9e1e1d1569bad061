/*
 * Tests SearchManager.Search, which takes an index name, a query, a page index and a page size,
 * and answers a SearchResult. The result holds a total and items, each with fields and a score.
 * Ids parses one field of each item as a Guid, so the order of results can be compared with
 * SampleData's ids.
 */
using System;
using System.Linq;
using Melreza.WebStore.Client;
using Melreza.WebStore.Client.Server;
using Melreza.WebStore.Yosemite.Web.Runtime.Managers;
using Xunit;

namespace Melreza.WebStore.Tests
{
    public class SearchManagerTests
    {
        private static SearchManager NewManager(ICatalogServiceClient catalogClient = null)
        {
            var store = TestStore.New();
            return new SearchManager(store.Cache, catalogClient ?? new EnhancedCatalogServiceClient(new Lazy<IStoreServiceClient>(() => store.StoreClient), store.UserContextManager));
        }

        private static Guid[] Ids(SearchResult result, string field = "ProductId")
        {
            return result.Items.Select(i => Guid.Parse(i.Fields[field])).ToArray();
        }

        [Fact]
        public void ProductsAreFoundByNameAndRankedByWhereTheQueryIsFound()
        {
            var result = NewManager().Search("products", "tent", 0, 10);

            // Name and descriptions of TENT-2P, name and long description of TENT-4P, descriptions of CAMP-KIT.
            Assert.Equal(3, result.Total);
            Assert.Equal(new[] { "TENT-2P", "TENT-4P", "CAMP-KIT" }.Select(sku => SampleData.Id("product", sku)), Ids(result));
            // The top score is 180, for TENT-2P, which is matched in both its name and its
            // descriptions.
            Assert.Equal(180, result.Items.First().Score);
        }

        [Fact]
        public void AVariableProductIsFoundByItsCodeWithItsVariantsBySku()
        {
            var manager = NewManager();
            // Index names are matched without regard to case. Pages of 3 split the 4 hits into 3
            // and 1.
            var firstPage = manager.Search("PRODUCTS", "JACKET", 0, 3);
            var secondPage = manager.Search("products", "JACKET", 1, 3);

            Assert.Equal(4, firstPage.Total);
            // All hits score 200, so they come in id order. That is why the expected ids are
            // sorted and the two pages are joined for comparison.
            Assert.Equal(new[] { "JACKET", "JACKET-S", "JACKET-M", "JACKET-L" }.Select(code => SampleData.Id("product", code)).OrderBy(id => id),
                Ids(firstPage).Concat(Ids(secondPage)));
            Assert.All(firstPage.Items, i => Assert.Equal(200, i.Score));
        }

        [Fact]
        public void CategoriesAreFoundInTheCatalogClientsCultureAndAnUnknownIndexFindsNothing()
        {
            var context = new WebStoreContext(new WebStoreContextSettings(), new ServiceClientFactory(new DefaultBindingFactory(), new DefaultServiceUriResolver()));
            // A catalog client for culture 1036, so category names are searched in that culture.
            var manager = NewManager(context.GetCatalogClient(1036, 2, 2));

            var result = manager.Search("categories", "Tentes", 0, 10);

            Assert.Equal(new[] { "TENTS", "SHELTER" }.Select(code => SampleData.Id("category", "CAMPING/" + code)), Ids(result, "CategoryId"));
            Assert.Equal(150, result.Items.First().Score);
            // An unknown index answers a total of 0 and no items.
            Assert.Equal(0, manager.Search("brands", "Trailco", 0, 10).Total);
            Assert.Empty(manager.Search("brands", "Trailco", 0, 10).Items);
        }
    }
}
