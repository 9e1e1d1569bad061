using System.Linq;
using System.Web.Mvc;
using Melreza.WebStore.Yosemite.Web.Controllers.Basket;
using Melreza.WebStore.Yosemite.Web.Models.Basket;
using Xunit;

namespace Melreza.WebStore.Tests
{
    public class BasketControllerTests
    {
        [Fact]
        public void TheBasketTableShowsItsLinesPromoCodesAndTotalsWithTaxesWhereTheCountryShowsThem()
        {
            var shopper = BasketTests.Request(null, "basket-table");
            shopper.Basket.AddProduct(BasketTests.Tent, 2);
            shopper.Basket.AddPromoCode("CAMP10");
            var controller = new BasketController(TestConfig.Yosemite(), shopper.UserContext, null, shopper.Notifier, shopper.Basket, shopper.Catalog, shopper.Orders);

            var model = (BasketViewModel)((PartialViewResult)controller.Get(true, "camp10")).Model;
            var basket = shopper.Basket.Basket;
            var line = model.OrderSubSets.Single().LineItems.Single();
            Assert.Equal(new object[] { "TENT-2P", 2, "Trailco", true }, new object[] { line.SKU, line.Quantity, line.BrandCode, model.IsEditable });
            Assert.Equal(new[] { "CAMP10" }, model.PromoCodes);
            Assert.Equal(basket.OrderSubsets.Single().LineItems.Single().TotalIncludingDiscount, line.LineItemTotal);
            Assert.Equal(basket.OrderTotalIncludingDiscount, model.Total);

            shopper.UserContext.SetLocation(2);
            model = (BasketViewModel)((PartialViewResult)controller.Get(false, null)).Model;
            basket = shopper.Basket.Basket;
            Assert.True(model.DisplayTax);
            Assert.Equal(basket.OrderSubsets.Single().LineItems.Single().TotalIncludingDiscountAndTaxesConsideringUnitDiscount, model.OrderSubSets.Single().LineItems.Single().LineItemTotal);
        }
    }
}
