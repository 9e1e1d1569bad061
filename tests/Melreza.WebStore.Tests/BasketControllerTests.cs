/*
 * Checks the view model that the basket controller builds for the basket table: its line, promo
 * codes and totals, whether taxes show once the location changes, and how a variant's line is
 * named and pictured. The controller shares the BasketManager of the shopper from
 * BasketTests.Request. Every expected figure is read from that manager's basket right after the
 * call, so the two are compared against the same state.
 */
using System.Linq;
using System.Web.Mvc;
using Melreza.WebStore.Client.Server;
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
            // An anonymous visitor, known only by this anonymous id.
            var shopper = BasketTests.Request(null, "basket-table");
            shopper.Basket.AddProduct(BasketTests.Tent, 2);
            shopper.Basket.AddPromoCode("CAMP10");
            var controller = new BasketController(TestConfig.Yosemite(), shopper.UserContext, null, shopper.Notifier, shopper.Basket, shopper.Catalog, shopper.Orders);

            // With true as the first argument the model comes back editable, as IsEditable shows
            // below.
            var model = (BasketViewModel)((PartialViewResult)controller.Get(true, "camp10")).Model;
            var basket = shopper.Basket.Basket;
            var line = model.OrderSubSets.Single().LineItems.Single();
            // The line carries the SKU, the quantity and the brand code taken from the basket
            // line.
            Assert.Equal(new object[] { "TENT-2P", 2, "Trailco", true }, new object[] { line.SKU, line.Quantity, line.BrandCode, model.IsEditable });
            // The promo code is listed in the case it was added in, CAMP10.
            Assert.Equal(new[] { "CAMP10" }, model.PromoCodes);
            // Without tax display, the line total is the line's discounted total and the model
            // total is the basket's discounted total.
            Assert.Equal(basket.OrderSubsets.Single().LineItems.Single().TotalIncludingDiscount, line.LineItemTotal);
            Assert.Equal(basket.OrderTotalIncludingDiscount, model.Total);

            // Switching to location 2 turns tax display on. The line total then becomes the total
            // including taxes after the unit discount.
            shopper.UserContext.SetLocation(2);
            model = (BasketViewModel)((PartialViewResult)controller.Get(false, null)).Model;
            basket = shopper.Basket.Basket;
            Assert.True(model.DisplayTax);
            Assert.Equal(basket.OrderSubsets.Single().LineItems.Single().TotalIncludingDiscountAndTaxesConsideringUnitDiscount, model.OrderSubSets.Single().LineItems.Single().LineItemTotal);

            // A variant's line is named (here in French, France's culture) and pictured as its variable product, with its own size.
            shopper.Basket.AddProduct(SampleData.Id("product", "JACKET-S"), 1);
            // Lines are picked by SKU because the basket now holds both the tent and the jacket
            // variant.
            var jacket = ((BasketViewModel)((PartialViewResult)controller.Get(true, null)).Model).OrderSubSets.Single().LineItems.Single(li => li.SKU == "JACKET-S");
            // The variant's details are joined as name: value pairs. Size is its only detail,
            // giving SIZE: S.
            Assert.Equal(new object[] { "Veste de pluie", true, "SIZE: S" }, new object[] { jacket.Name, jacket.Image != null, string.Join(", ", jacket.ProductDetails.Select(pd => pd.Name + ": " + pd.Value)) });
        }
    }
}
