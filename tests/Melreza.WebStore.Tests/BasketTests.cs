/*
 * Tests the basket manager: adding products within stock, changing and removing quantities, promo
 * codes, shipping rates, currency, passing an anonymous basket on at sign-in, and the checks made
 * before a basket is saved as an order. Request stands for one request of the site. It sets the
 * current HTTP context's principal and anonymous id, then joins a BasketManager, an OrderManager,
 * a Notifier and the store's user context and catalog managers into a Shopper. A second Request
 * for the same identity stands for a later request, so assertions made through it show what the
 * basket kept between requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Web;
using Melreza.WebStore.Client;
using Melreza.WebStore.Client.Server;
using Melreza.WebStore.Services.Contract.Data.Store;
using Melreza.WebStore.Yosemite.Web.Runtime.Cache;
using Melreza.WebStore.Yosemite.Web.Runtime.Managers;
using Melreza.WebStore.Yosemite.Web.Runtime.Notifier;
using Melreza.WebStore.Yosemite.Web.Runtime.Notifiers;
using Melreza.WebStore.Yosemite.Web.Runtime.UserContext;
using Xunit;

namespace Melreza.WebStore.Tests
{
    public class BasketTests
    {
        /// <summary>
        /// Product ids come from SampleData.Id by kind and code, and the same id finds the same
        /// product in every new store the tests make.
        /// </summary>
        public static readonly Guid Tent = SampleData.Id("product", "TENT-2P");
        /// <summary>
        /// The first test expects adding even one of this product to fail.
        /// </summary>
        private static readonly Guid FamilyTent = SampleData.Id("product", "TENT-4P");

        /// <summary>The basket and order managers of one request of a shopper, as the site joins them.</summary>
        public class Shopper
        {
            public BasketManager Basket;
            public OrderManager Orders;
            public Notifier Notifier;
            public UserContextManager UserContext;
            public ICatalogManager Catalog;

            /// <summary>
            /// The id of the basket's only order subset. Single throws unless there is exactly one
            /// subset.
            /// </summary>
            public Guid Subset
            {
                get { return Basket.Basket.OrderSubsets.Single().OrderSubsetId; }
            }

            public LineItem Line(Guid productId)
            {
                // Searches the lines of every subset. The result is null when no line has the
                // product, and Single throws when more than one does.
                return Basket.Basket.OrderSubsets.SelectMany(os => os.LineItems).SingleOrDefault(li => li.ProductId == productId);
            }
        }

        /// <summary>A request of the signed-in user, or of an anonymous visitor with this anonymous id when username is null.</summary>
        public static Shopper Request(string username, string anonymousId = null)
        {
            // Each call makes a new store, yet later calls still find earlier baskets. What the
            // tests check is therefore what was kept between calls.
            var store = TestStore.New();
            var http = HttpContext.Current;
            // A null user name becomes an empty one, which is the anonymous case.
            http.User = new GenericPrincipal(new GenericIdentity(username ?? string.Empty), new string[0]);
            // HttpRequest.AnonymousID has no public setter, so its non-public setter is called
            // through reflection.
            typeof(HttpRequest).GetProperty("AnonymousID").GetSetMethod(true).Invoke(http.Request, new object[] { anonymousId });
            var configuration = TestConfig.Yosemite();
            var notifier = new Notifier(new SessionUserContext(new HttpContextWrapper(http)));
            // The request cache gets the user context manager through Lazy, so it is fetched only
            // when first used.
            var userContextManager = new Lazy<IUserContextManager>(() => store.UserContextManager);
            // The manager is also set on the store, so the store and the Shopper hand out the same
            // one, tied to this request's notifier.
            store.BasketManager = new BasketManager(configuration, notifier, store.UserContextManager, new BasketServiceClient(store.StoreClient), store.CatalogManager, http);
            return new Shopper
            {
                Basket = (BasketManager)store.BasketManager,
                Orders = new OrderManager(new RequestCacheManager(configuration, userContextManager), store.UserContextManager, new OrderServiceClient()),
                Notifier = notifier,
                UserContext = store.UserContextManager,
                Catalog = store.CatalogManager
            };
        }

        [Fact]
        public void AProductIsAddedAndOneOutOfStockIsLeftOut()
        {
            var shopper = Request("add@example.com");
            Assert.True(shopper.Basket.AddProduct(Tent, 2));
            // AddProduct returns false when the product can't be added. No line is made for it,
            // and a warning naming the product is posted.
            Assert.False(shopper.Basket.AddProduct(FamilyTent, 1));

            Assert.Equal(2, shopper.Line(Tent).Quantity);
            Assert.Null(shopper.Line(FamilyTent));
            // BasketCount is 1 while the line holds two tents, so it counts lines, not units.
            Assert.Equal(1, shopper.Basket.BasketCount());
            var warning = shopper.Notifier.Notifications.Last();
            Assert.Equal(NotificationType.Warning, warning.Type);
            Assert.Contains("Family tent, 4 persons", warning.Message);
        }

        [Fact]
        public void AQuantityIsChangedCutDownToTheStockOrRemoved()
        {
            var shopper = Request("quantity@example.com");
            shopper.Basket.AddProduct(Tent, 1);
            shopper.Basket.UpdateQuantity(shopper.Subset, Tent, 3);
            Assert.Equal(3, shopper.Line(Tent).Quantity);

            shopper.Basket.UpdateQuantity(shopper.Subset, Tent, 20);
            // Asking for 20 leaves 12, the quantity the stock allows, and posts a warning.
            Assert.Equal(12, shopper.Line(Tent).Quantity);
            Assert.Equal(NotificationType.Warning, shopper.Notifier.Notifications.Last().Type);
            // A quantity of zero is refused and the line keeps 12.
            Assert.False(shopper.Basket.AddProduct(Tent, 0));
            Assert.Equal(12, shopper.Line(Tent).Quantity);

            shopper.Basket.Remove(shopper.Subset, Tent);
            // Removing the only line removes its subset too, leaving none.
            Assert.Empty(shopper.Basket.Basket.OrderSubsets);
        }

        [Fact]
        public void APromoCodeTakesTenPercentOffUntilRemoved()
        {
            var shopper = Request("promo@example.com");
            shopper.Basket.AddProduct(Tent, 1);
            // One tent costs 199.00 before any promo code.
            Assert.Equal(199.00m, shopper.Basket.Basket.OrderTotalIncludingDiscount);

            // Codes match in any case: camp10 is added here and CAMP10 removes it below. An
            // unknown code only posts a warning.
            shopper.Basket.AddPromoCode("camp10");
            shopper.Basket.AddPromoCode("NOPE");
            Assert.Equal(NotificationType.Warning, shopper.Notifier.Notifications.Last().Type);
            // Ten percent off 199.00 is 19.90, giving 179.10, read through a later request.
            Assert.Equal(179.10m, Request("promo@example.com").Basket.Basket.OrderTotalIncludingDiscount);

            shopper.Basket.RemovePromoCode("CAMP10");
            Assert.Equal(199.00m, Request("promo@example.com").Basket.Basket.OrderTotalIncludingDiscount);
        }

        [Fact]
        public void AShippingRateIsChosenAmongThoseOfTheCountryAndPriced()
        {
            var shopper = Request("ship@example.com");
            shopper.Basket.AddProduct(Tent, 1);
            // Rates are keyed by order subset id. Only the two US rates are offered here.
            var rates = shopper.Basket.GetShippingRates()[shopper.Subset];
            Assert.Equal(new[] { "EXPRESS-US", "POST-US" }, rates.Select(r => r.ShippingRateCode).OrderBy(c => c));

            shopper.Basket.SetShippingRates(new Dictionary<Guid, string> { { shopper.Subset, "EXPRESS-US" } });
            // A rate of another country is not taken, and the earlier choice stays, as the later
            // request shows.
            shopper.Basket.SetShippingRates(new Dictionary<Guid, string> { { shopper.Subset, "POST-FR" } });
            var basket = Request("ship@example.com").Basket.Basket;
            Assert.Equal("EXPRESS-US", basket.OrderSubsets.Single().ShippingRateCode);
            // The total is the tent plus the express rate: 199.00 + 14.90 = 213.90.
            Assert.Equal(199.00m + 14.90m, basket.OrderTotalIncludingDiscount);
        }

        [Fact]
        public void TheBasketIsRepricedInTheCurrencyChosen()
        {
            var shopper = Request("currency@example.com");
            shopper.Basket.AddProduct(Tent, 1);
            // Currency 2, which the catalog tests find as EUR, reprices the line to 189.00.
            shopper.UserContext.SetCurrency(2);
            Assert.Equal(189.00m, shopper.Line(Tent).UnitPriceIncludingUnitDiscount);
        }

        [Fact]
        public void TheBasketOfAnAnonymousVisitorIsKeptWhenSigningIn()
        {
            var anonymousId = Guid.NewGuid().ToString();
            Request(null, anonymousId).Basket.AddProduct(Tent, 1);

            // The anonymous visitor's basket is moved to the user name given. The visitor's own
            // basket is then null, not empty.
            Request(null, anonymousId).Basket.TransfertBasketTo("signin@example.com");
            Assert.Equal(1, Request("signin@example.com").Line(Tent).Quantity);
            Assert.Null(Request(null, anonymousId).Basket.Basket);
        }

        [Fact]
        public void SavingAsOrderNeedsABasketAddressesAShippingRateAndTheHashSeen()
        {
            var shopper = Request("incomplete@example.com");
            Assert.Equal(SaveAsOrderError.BasketNotFoundError, Error(shopper));
            shopper.Basket.AddProduct(Tent, 1);
            Assert.Equal(SaveAsOrderError.AddressMissingError, Error(shopper));
            // Only the first address is given and the second argument is left null. The next error
            // is already about the rate.
            shopper.Basket.SetRawAddresses(Address(), null);
            Assert.Equal(SaveAsOrderError.ShippingRateValueMissingError, Error(shopper));
            shopper.Basket.SetShippingRates(new Dictionary<Guid, string> { { shopper.Subset, "POST-US" } });

            // The hash stands for the basket as it was seen. Once the quantity has changed, saving
            // with the old hash fails with InvalidHashError.
            var hash = shopper.Basket.GetBasketHash();
            shopper.Basket.UpdateQuantity(shopper.Subset, Tent, 2);
            Assert.Equal(SaveAsOrderError.InvalidHashError, ((SaveAsOrderErrorResult)shopper.Basket.SaveAsOrder(hash)).Error);
            shopper.Basket.Remove(shopper.Subset, Tent);
            // A basket whose lines are all removed still exists, so the error is EmptyBasketError
            // rather than BasketNotFoundError.
            Assert.Equal(SaveAsOrderError.EmptyBasketError, Error(shopper));
        }

        /// <summary>
        /// A complete address in country 1, enough to pass the address check.
        /// </summary>
        public static Address Address()
        {
            return new Address { FirstName = "Ann", LastName = "Lee", Line1 = "1 Main St", ZipCode = "98101", City = "Seattle", CountryId = 1, Email = "ann@example.com" };
        }

        private static SaveAsOrderError Error(Shopper shopper)
        {
            // Saves with the current hash, so only the basket's own state can make saving fail.
            // The cast expects a failure.
            return ((SaveAsOrderErrorResult)shopper.Basket.SaveAsOrder(shopper.Basket.GetBasketHash())).Error;
        }
    }
}
