/*
 * Flattens a price into the amounts a view shows, picking tax-inclusive or tax-exclusive figures
 * once, at construction.
 */
using Melreza.WebStore.Client;

namespace Melreza.WebStore.Yosemite.Web.Models.Shared
{
    public class PriceViewModel
    {
        public decimal Price { get; set; }
        public bool IsDefined { get; set; }
        public decimal? CutPrice { get; set; }
        public decimal PriceIncludingDiscounts { get; set; }

        public PriceViewModel(Price price, bool displayTax)
        {
            // A null price leaves IsDefined false, Price and PriceIncludingDiscounts at 0 and
            // CutPrice null, so views should check IsDefined before showing amounts.
            this.IsDefined = price != null;
            if(this.IsDefined)
            {
                if (displayTax)
                {
                    this.Price = price.SalePriceIncludingTaxes;
                    this.CutPrice = price.CutPriceIncludingTaxes;
                    this.PriceIncludingDiscounts = price.SalePriceIncludingDiscountAndTaxes;
                }
                else
                {
                    this.Price = price.SalePrice;
                    this.CutPrice = price.CutPrice;
                    this.PriceIncludingDiscounts = price.SalePriceIncludingDiscount;
                }
            }
        }
    }
}
