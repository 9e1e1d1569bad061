/* Stands in for the store server's basket storage and its shipping and promotion settings: the baskets live in memory
   while the site runs; the shipping rates of the catalog's carriers and the promo codes of the sample store are read
   from Basket.xml. */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Melreza.WebStore.Services.Contract.Data.Store;
using Location = Melreza.WebStore.Services.Contract.Parameters.Store.Location;

namespace Melreza.WebStore.Client.Server
{
    internal static class BasketStore
    {
        public static readonly object SyncRoot = new object();

        private static readonly Dictionary<string, StoredBasket> Baskets = new Dictionary<string, StoredBasket>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The shipping rates of the sample store's carriers, each for one country.
        /// </summary>
        public static readonly List<ShippingRate> ShippingRates;

        /// <summary>
        /// The promo codes of the sample store with the percentage they take off the products.
        /// </summary>
        public static readonly Dictionary<string, decimal> PromoCodes;

        static BasketStore()
        {
            var data = SampleData.Load("Basket.xml").Root;
            ShippingRates = data.Elements("carrier").SelectMany(c => c.Elements("rate").Select(r => new ShippingRate
            {
                Code = (string)r.Attribute("code"),
                CarrierCode = (string)c.Attribute("code"),
                CountryId = (int)r.Attribute("country"),
                Descriptions = r.Elements("description").ToDictionary(d => (int)d.Attribute("culture"), d => d.Value),
                Prices = r.Elements("price").ToDictionary(p => (int)p.Attribute("currency"), p => Tuple.Create(Decimal(p, "value"), Decimal(p, "taxIncluded")))
            })).ToList();
            PromoCodes = data.Elements("promoCode").ToDictionary(p => (string)p.Attribute("code"), p => Decimal(p, "percent"), StringComparer.OrdinalIgnoreCase);
        }

        private static decimal Decimal(XElement element, string attribute)
        {
            return decimal.Parse((string)element.Attribute(attribute), CultureInfo.InvariantCulture);
        }

        private static string Key(string username, string basketName)
        {
            return username + "\n" + basketName;
        }

        public static StoredBasket Find(string username, string basketName)
        {
            StoredBasket basket;
            return Baskets.TryGetValue(Key(username, basketName), out basket) ? basket : null;
        }

        public static void Add(StoredBasket basket)
        {
            Baskets[Key(basket.Username, basket.BasketName)] = basket;
        }

        public static void Remove(StoredBasket basket)
        {
            Baskets.Remove(Key(basket.Username, basket.BasketName));
        }
    }

    internal class StoredBasket
    {
        public string Username;
        public string BasketName;
        public int CurrencyId;
        public int CultureId;
        public Location Location;

        /// <summary>
        /// The sample store ships every basket in one order subset.
        /// </summary>
        public Guid OrderSubsetId = Guid.NewGuid();
        public List<StoredLine> Lines = new List<StoredLine>();
        public List<string> PromoCodes = new List<string>();
        public string ShippingRateCode;
        public OrderAddress BillingAddress;
        public OrderAddress ShippingAddress;

        /// <summary>
        /// The country shipped to: the shipping address's once there is one, else the shopper's.
        /// </summary>
        public int ShippingCountryId
        {
            get { return ShippingAddress != null ? ShippingAddress.CountryId : Location.CountryId; }
        }
    }

    internal class StoredLine
    {
        public Guid ProductId;
        public int Quantity;
    }

    internal class ShippingRate
    {
        public string Code;
        public string CarrierCode;
        public int CountryId;
        public Dictionary<int, string> Descriptions;

        /// <summary>
        /// The price without and with taxes, by currency id.
        /// </summary>
        public Dictionary<int, Tuple<decimal, decimal>> Prices;
    }
}
