/* Stands in for the store server's basket service client (Melreza.WebStore.Client.BasketServiceClient) and the server
   work behind it: baskets are kept in memory while the site runs (Server/BasketStore), their products are priced
   through the catalog client for the basket's culture, currency and country, their stock is checked through the store
   client, and a basket saved as an order goes to Server/OrderStore. */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Melreza.WebStore.Client.Server;
using Melreza.WebStore.Services.Contract.Data.Store;
using Location = Melreza.WebStore.Services.Contract.Parameters.Store.Location;
using CustomerAddress = Melreza.WebStore.Services.Contract.Data.Customer.Address;

namespace Melreza.WebStore.Client
{
    public class BasketServiceClient : IBasketServiceClient
    {
        private readonly IStoreServiceClient _storeServiceClient;

        public BasketServiceClient(IStoreServiceClient storeServiceClient)
        {
            _storeServiceClient = storeServiceClient;
        }

        public Basket GetBasket(string username, string basketName)
        {
            lock (BasketStore.SyncRoot)
            {
                var basket = BasketStore.Find(username, basketName);
                return basket == null ? null : Build<Basket>(basket, Load(basket));
            }
        }

        public IEnumerable<BasketEntryResult> UpdateBasket(string username, string basketName, int currencyId, int cultureId, Location location)
        {
            lock (BasketStore.SyncRoot)
            {
                var basket = BasketStore.Find(username, basketName);
                if (basket == null)
                {
                    return new BasketEntryResult[0];
                }
                SetContext(basket, currencyId, cultureId, location);
                return Check(basket, null, 0);
            }
        }

        public IEnumerable<BasketEntryResult> AddProductsToBasket(string username, bool isAnonymous, string basketName, Guid productId, int quantity, int currencyId, int cultureId, Location location)
        {
            lock (BasketStore.SyncRoot)
            {
                var basket = BasketStore.Find(username, basketName);
                if (basket == null)
                {
                    basket = new StoredBasket { Username = username, BasketName = basketName };
                    BasketStore.Add(basket);
                }
                SetContext(basket, currencyId, cultureId, location);

                var line = basket.Lines.FirstOrDefault(l => l.ProductId == productId);
                if (quantity <= 0)
                {
                    return CheckInvalid(basket, productId);
                }
                if (line == null)
                {
                    basket.Lines.Add(line = new StoredLine { ProductId = productId });
                }
                return Check(basket, productId, line.Quantity + quantity);
            }
        }

        public string TransferBasket(string fromUsername, string toUsername, string basketName)
        {
            lock (BasketStore.SyncRoot)
            {
                var from = BasketStore.Find(fromUsername, basketName);
                if (from == null || !from.Lines.Any() || string.Equals(fromUsername, toUsername, StringComparison.OrdinalIgnoreCase))
                {
                    return null;
                }

                BasketStore.Remove(from);
                var to = BasketStore.Find(toUsername, basketName);
                if (to == null)
                {
                    from.Username = toUsername;
                    BasketStore.Add(from);
                }
                else
                {
                    // The products of both baskets are kept, their quantities added.
                    foreach (var line in from.Lines)
                    {
                        var toLine = to.Lines.FirstOrDefault(l => l.ProductId == line.ProductId);
                        if (toLine == null)
                            to.Lines.Add(line);
                        else
                            toLine.Quantity += line.Quantity;
                    }
                    to.PromoCodes = to.PromoCodes.Union(from.PromoCodes, StringComparer.OrdinalIgnoreCase).ToList();
                    SetContext(to, from.CurrencyId, from.CultureId, from.Location);
                }
                return toUsername;
            }
        }

        public BasketProductsCount GetBasketProductsCount(string username, string basketName)
        {
            lock (BasketStore.SyncRoot)
            {
                var basket = BasketStore.Find(username, basketName);
                var lines = basket == null ? new List<StoredLine>() : basket.Lines;

                // The sample store gives no gifts, so the counts with gifts are those without.
                return new BasketProductsCount
                {
                    ProductsCount = lines.Sum(l => l.Quantity),
                    ProductsAndGiftsCount = lines.Sum(l => l.Quantity),
                    DistinctProductsCount = lines.Count,
                    DistinctProductsAndGiftsCount = lines.Count
                };
            }
        }

        /// <summary>
        /// A quantity of 0 removes the product. The order subset id is not needed: every basket has one subset.
        /// </summary>
        public IEnumerable<BasketEntryResult> UpdateProductQuantity(string username, string basketName, Guid? orderSubsetId, Guid productId, int quantity)
        {
            lock (BasketStore.SyncRoot)
            {
                var basket = BasketStore.Find(username, basketName);
                if (basket == null)
                {
                    return new BasketEntryResult[0];
                }

                var line = basket.Lines.FirstOrDefault(l => l.ProductId == productId);
                if (line == null)
                {
                    return Check(basket, null, 0);
                }
                if (quantity < 0)
                {
                    return CheckInvalid(basket, productId);
                }
                if (quantity == 0)
                {
                    basket.Lines.Remove(line);
                    return Check(basket, null, 0);
                }
                return Check(basket, productId, quantity);
            }
        }

        public Dictionary<Guid, IEnumerable<ShippingRateValue>> GetShippingRateValues(string username, string basketName, int cultureId)
        {
            lock (BasketStore.SyncRoot)
            {
                var basket = BasketStore.Find(username, basketName);
                if (basket == null || !basket.Lines.Any())
                {
                    return new Dictionary<Guid, IEnumerable<ShippingRateValue>>();
                }

                var carriers = Load(basket).Carriers;
                var values = ShippingRates(basket).Select(r =>
                {
                    var logo = carriers[r.CarrierCode].File ?? new File();
                    string description;
                    return new ShippingRateValue
                    {
                        ShippingRateCode = r.Code,
                        ShippingRateDescription = r.Descriptions.TryGetValue(cultureId, out description) ? description : r.Descriptions.Values.FirstOrDefault(),
                        CarrierCode = r.CarrierCode,
                        CarrierName = carriers[r.CarrierCode].Name,
                        LogoUrl = logo.Path,
                        LogoTitle = logo.Title,
                        LogoAlternateText = logo.AlternateText,
                        LogoDescription = logo.Description,
                        Price = r.Prices[basket.CurrencyId].Item1,
                        PriceTaxIncluded = r.Prices[basket.CurrencyId].Item2
                    };
                }).ToList();
                return new Dictionary<Guid, IEnumerable<ShippingRateValue>> { { basket.OrderSubsetId, values } };
            }
        }

        /// <summary>
        /// A code that is not among the basket's shipping rates is not kept.
        /// </summary>
        public IEnumerable<BasketEntryResult> SetShippingRateValues(string username, string basketName, Dictionary<Guid, string> shippingRateCodeByOrderSubsetId)
        {
            lock (BasketStore.SyncRoot)
            {
                var basket = BasketStore.Find(username, basketName);
                if (basket == null)
                {
                    return new BasketEntryResult[0];
                }

                string code;
                if (shippingRateCodeByOrderSubsetId.TryGetValue(basket.OrderSubsetId, out code) && ShippingRates(basket).Any(r => r.Code == code))
                {
                    basket.ShippingRateCode = code;
                }
                return Check(basket, null, 0);
            }
        }

        public IEnumerable<PromoCodeEntryResult> ApplyPromoCode(string username, string basketName, string promoCode)
        {
            lock (BasketStore.SyncRoot)
            {
                var basket = BasketStore.Find(username, basketName);
                if (basket == null)
                {
                    return new PromoCodeEntryResult[0];
                }

                var known = BasketStore.PromoCodes.Keys.FirstOrDefault(c => string.Equals(c, promoCode, StringComparison.OrdinalIgnoreCase));
                if (known != null && !basket.PromoCodes.Contains(known))
                {
                    basket.PromoCodes.Add(known);
                }
                return basket.PromoCodes.Select(c => new PromoCodeEntryResult { PromoCode = c, State = PromoCodeEntryState.PromoCodeApplied }).ToList();
            }
        }

        public IEnumerable<PromoCodeEntryResult> RemovePromoCode(string username, string basketName, string promoCode)
        {
            lock (BasketStore.SyncRoot)
            {
                var basket = BasketStore.Find(username, basketName);
                var applied = basket == null ? null : basket.PromoCodes.FirstOrDefault(c => string.Equals(c, promoCode, StringComparison.OrdinalIgnoreCase));
                if (applied == null)
                {
                    return new PromoCodeEntryResult[0];
                }

                basket.PromoCodes.Remove(applied);
                return new[] { new PromoCodeEntryResult { PromoCode = applied, State = PromoCodeEntryState.PromoCodeRemoved } };
            }
        }

        public IEnumerable<BasketEntryResult> SetRawAddressToBasket(string username, string basketName, Address billingAddress, Address shippingAddress)
        {
            lock (BasketStore.SyncRoot)
            {
                var basket = BasketStore.Find(username, basketName);
                if (basket == null)
                {
                    return new BasketEntryResult[0];
                }

                basket.BillingAddress = ToOrderAddress(billingAddress, basket.CultureId);
                basket.ShippingAddress = ToOrderAddress(shippingAddress, basket.CultureId);
                return Check(basket, null, 0);
            }
        }

        /// <summary>
        /// The addresses are those of the customer's profile with these ids.
        /// </summary>
        public IEnumerable<BasketEntryResult> SetCustomerAddressToBasket(string username, string basketName, Guid billingAddressId, Guid shippingAddressId)
        {
            List<CustomerAddress> addresses;
            lock (CustomerStore.SyncRoot)
            {
                var customer = CustomerStore.Find(username);
                addresses = customer == null ? new List<CustomerAddress>() : customer.Addresses.ToList();
            }

            lock (BasketStore.SyncRoot)
            {
                var basket = BasketStore.Find(username, basketName);
                if (basket == null)
                {
                    return new BasketEntryResult[0];
                }

                basket.BillingAddress = ToOrderAddress(addresses.FirstOrDefault(a => a.AddressId == billingAddressId), basket.CultureId);
                basket.ShippingAddress = ToOrderAddress(addresses.FirstOrDefault(a => a.AddressId == shippingAddressId), basket.CultureId);
                return Check(basket, null, 0);
            }
        }

        public string GetBasketHash(string username, string basketName)
        {
            lock (BasketStore.SyncRoot)
            {
                var basket = BasketStore.Find(username, basketName);
                return basket == null ? null : Hash(basket);
            }
        }

        public SaveAsOrderResult SaveAsOrder(string username, string basketName, string basketHash, string userHostName, string channel)
        {
            lock (BasketStore.SyncRoot)
            {
                var basket = BasketStore.Find(username, basketName);
                if (basket == null)
                    return Error(SaveAsOrderError.BasketNotFoundError);
                if (!basket.Lines.Any())
                    return Error(SaveAsOrderError.EmptyBasketError);
                if (basketHash != Hash(basket))
                    return Error(SaveAsOrderError.InvalidHashError);
                if (basket.BillingAddress == null || basket.ShippingAddress == null)
                    return Error(SaveAsOrderError.AddressMissingError);

                var pricing = Load(basket);
                if (basket.Lines.Any(l => !pricing.Products.ContainsKey(l.ProductId)))
                    return Error(SaveAsOrderError.ProductNotFoundError);
                if (basket.Lines.Any(l => pricing.Price(l.ProductId, l.Quantity) == null))
                    return Error(SaveAsOrderError.InconsistentBasketError);
                if (!ShippingRates(basket).Any(r => r.Code == basket.ShippingRateCode))
                    return Error(SaveAsOrderError.ShippingRateValueMissingError);

                var unavailable = basket.Lines.Where(l => pricing.Available(l.ProductId) < l.Quantity).Select(l => new UnavailableProductInfo
                {
                    ProductId = l.ProductId,
                    OrderSubsetId = basket.OrderSubsetId,
                    AvailableQuantity = pricing.Available(l.ProductId)
                }).ToList();
                if (unavailable.Any())
                    return new SaveAsOrderProductsUnavailableErrorResult { Success = false, Error = SaveAsOrderError.ProductsUnavailableError, UnavailableProducts = unavailable };

                Customer customer;
                lock (CustomerStore.SyncRoot)
                {
                    customer = CustomerStore.Find(username);
                }

                var order = Build<Order>(basket, pricing);
                order.Status = OrderStatus.New;
                order.CreationDate = DateTimeOffset.Now;
                order.CultureId = basket.CultureId;
                order.CurrencyId = basket.CurrencyId;
                order.CustomerId = customer == null ? Guid.Empty : customer.Key;
                order.IsAnonymousUser = customer == null;
                order.BillingAddress = basket.BillingAddress;
                order.ShippingAddress = basket.ShippingAddress;
                order.OrderTaxes = order.LineItemsTaxesConsideringUnitDiscount + order.ShippingTaxesConsideringShippingDiscount;
                order.ShippingTotalIncludingDiscount = order.OrderSubsets.Sum(os => os.ShippingRateValueIncludingDiscount);
                order.ShippingTotalIncludingDiscountAndTaxes = order.OrderSubsets.Sum(os => os.ShippingRateValueIncludingDiscountAndTaxes);
                lock (OrderStore.SyncRoot)
                {
                    OrderStore.Add(username, order);
                }
                BasketStore.Remove(basket);
                return new SaveAsOrderSuccessResult { Success = true, Order = order };
            }
        }

        private static SaveAsOrderResult Error(SaveAsOrderError error)
        {
            return new SaveAsOrderErrorResult { Success = false, Error = error };
        }

        private static void SetContext(StoredBasket basket, int currencyId, int cultureId, Location location)
        {
            basket.CurrencyId = currencyId;
            basket.CultureId = cultureId;
            basket.Location = location;
        }

        /// <summary>
        /// The rates of the sample store's carriers for the country and currency of the basket.
        /// </summary>
        private static IEnumerable<ShippingRate> ShippingRates(StoredBasket basket)
        {
            return BasketStore.ShippingRates.Where(r => r.CountryId == basket.ShippingCountryId && r.Prices.ContainsKey(basket.CurrencyId));
        }

        /// <summary>
        /// Checks every product of the basket against the catalog and the stock: a product that is gone, has no price
        /// or no stock is removed, a quantity above the stock is cut down to it. The product given gets the quantity
        /// given.
        /// </summary>
        private List<BasketEntryResult> Check(StoredBasket basket, Guid? productId, int quantity)
        {
            var pricing = Load(basket);
            var results = new List<BasketEntryResult>();
            foreach (var line in basket.Lines.ToList())
            {
                var requested = line.ProductId == productId ? quantity : line.Quantity;
                var available = pricing.Available(line.ProductId);
                var result = new BasketEntryResult { ProductId = line.ProductId, Quantity = Math.Min(requested, available) };
                if (!pricing.Products.ContainsKey(line.ProductId))
                    result.State = BasketEntryState.ProductNotFound;
                else if (pricing.Price(line.ProductId, requested) == null)
                    result.State = BasketEntryState.NoPrice;
                else if (available <= 0)
                    result.State = BasketEntryState.NoStock;
                else
                    result.State = available < requested ? BasketEntryState.PartialyDispatched : BasketEntryState.Dispatched;

                if (result.State == BasketEntryState.Dispatched || result.State == BasketEntryState.PartialyDispatched)
                {
                    line.Quantity = result.Quantity;
                }
                else
                {
                    basket.Lines.Remove(line);
                    result.Quantity = 0;
                }
                results.Add(result);
            }
            return results;
        }

        /// <summary>
        /// Checks the basket for a quantity of the product that cannot be taken: the product keeps its quantity.
        /// </summary>
        private List<BasketEntryResult> CheckInvalid(StoredBasket basket, Guid productId)
        {
            var results = Check(basket, null, 0).Where(r => r.ProductId != productId).ToList();
            var line = basket.Lines.FirstOrDefault(l => l.ProductId == productId);
            results.Add(new BasketEntryResult { ProductId = productId, Quantity = line == null ? 0 : line.Quantity, State = BasketEntryState.InvalidQuantity });
            return results;
        }

        private ICatalogServiceClient CatalogClient(StoredBasket basket)
        {
            var context = new CatalogContext { CountryId = basket.Location.CountryId, RegionId = basket.Location.RegionId, ZipCode = basket.Location.ZipCode, CurrencyId = basket.CurrencyId, CultureId = basket.CultureId };
            return new EnhancedCatalogServiceClient(new Lazy<IStoreServiceClient>(() => _storeServiceClient), context);
        }

        /// <summary>
        /// The products, prices and stock of the basket's products, and the carriers, for the basket's culture, currency
        /// and location.
        /// </summary>
        private Pricing Load(StoredBasket basket)
        {
            var ids = basket.Lines.Select(l => l.ProductId).ToArray();
            var catalog = CatalogClient(basket);
            return new Pricing
            {
                Products = catalog.Products.OfType<ReferenceProduct>().Where(p => ids.Contains(p.ProductId) && p.IsOnline).ToList().ToDictionary(p => p.ProductId),
                Prices = catalog.Prices.Where(p => ids.Contains(p.ProductId) && p.CurrencyId == basket.CurrencyId).ToList(),
                Stocks = ids.Any() ? _storeServiceClient.GetInventory(ids, basket.Location).ToDictionary(s => s.ProductId) : new Dictionary<Guid, Stock>(),
                Carriers = catalog.Carriers.ToList().ToDictionary(c => c.Code)
            };
        }

        /// <summary>
        /// The basket, or the order made of it, priced: the promo codes take their percentage off the products' unit
        /// prices, the chosen shipping rate adds its price.
        /// </summary>
        private static T Build<T>(StoredBasket basket, Pricing pricing) where T : OrderHeader, new()
        {
            var factor = 1 - BasketStore.PromoCodes.Where(pc => basket.PromoCodes.Contains(pc.Key)).Sum(pc => pc.Value) / 100;
            var lineItems = basket.Lines.Select(l => ToLineItem(basket, l, pricing, factor)).ToList();
            var rate = ShippingRates(basket).FirstOrDefault(r => r.Code == basket.ShippingRateCode);
            var shipping = rate == null ? Tuple.Create(0m, 0m) : rate.Prices[basket.CurrencyId];
            string description = null;
            var subset = new OrderSubset
            {
                OrderSubsetId = basket.OrderSubsetId,
                LineItems = lineItems,
                AdditionalData = new List<AdditionalDataItem>(),
                ShippingRateCode = rate == null ? null : rate.Code,
                ShippingRateDescription = rate != null && rate.Descriptions.TryGetValue(basket.CultureId, out description) ? description : null,
                CarrierCode = rate == null ? null : rate.CarrierCode,
                CarrierName = rate == null ? null : pricing.Carriers[rate.CarrierCode].Name,
                ShippingRateValueIncludingDiscount = shipping.Item1,
                ShippingRateValueIncludingDiscountAndTaxes = shipping.Item2,
                OrderSubsetTotalIncludingDiscount = lineItems.Sum(li => li.TotalIncludingDiscount) + shipping.Item1,
                OrderSubsetTotalIncludingDiscountAndTaxes = lineItems.Sum(li => li.TotalIncludingDiscountAndTaxesConsideringUnitDiscount) + shipping.Item2
            };
            return new T
            {
                OrderSubsets = lineItems.Any() ? new List<OrderSubset> { subset } : new List<OrderSubset>(),
                PromoCodes = basket.PromoCodes.ToList(),
                OrderTotalIncludingDiscount = subset.OrderSubsetTotalIncludingDiscount,
                OrderTotalIncludingTotalDiscountAndTaxes = subset.OrderSubsetTotalIncludingDiscountAndTaxes,
                LineItemsTaxesConsideringUnitDiscount = lineItems.Sum(li => li.TotalIncludingDiscountAndTaxesConsideringUnitDiscount - li.TotalIncludingDiscount),
                ShippingTaxesConsideringShippingDiscount = shipping.Item2 - shipping.Item1
            };
        }

        private static LineItem ToLineItem(StoredBasket basket, StoredLine line, Pricing pricing, decimal factor)
        {
            ReferenceProduct product;
            pricing.Products.TryGetValue(line.ProductId, out product);
            var price = pricing.Price(line.ProductId, line.Quantity);
            var unitPrice = price == null ? 0 : Math.Round(price.SalePriceIncludingDiscount * factor, 2);
            var unitPriceWithTaxes = price == null ? 0 : Math.Round(price.SalePriceIncludingDiscountAndTaxes * factor, 2);
            var variable = product is VariantProduct ? ((VariantProduct)product).VariableProduct : null;
            var catalog = product == null ? null : product.Catalog ?? (variable != null ? variable.Catalog : null);
            // A variant takes from its variable product its name and the values it does not set itself, not its facets.
            var ownValues = product == null || product.AttributeValues == null ? new List<AttributeValue>() : product.AttributeValues.ToList();
            var values = variable == null || variable.AttributeValues == null ? ownValues : ownValues.Concat(variable.AttributeValues
                .Where(av => av.Attribute != null && !av.Attribute.AllowSelection && !ownValues.Any(own => own.AttributeId == av.AttributeId)));
            return new LineItem
            {
                ProductId = line.ProductId,
                OrderSubsetId = basket.OrderSubsetId,
                SKU = product == null ? null : product.SKU,
                ProductName = product == null ? null : string.IsNullOrEmpty(product.Name) && variable != null ? variable.Name : product.Name,
                CatalogCode = catalog == null ? null : catalog.Code,
                CatalogName = catalog == null ? null : catalog.Name,
                Quantity = line.Quantity,
                UnitPriceIncludingUnitDiscount = unitPrice,
                UnitPriceIncludingUnitDiscountAndUnitTaxesConsideringUnitDiscount = unitPriceWithTaxes,
                TotalIncludingDiscount = unitPrice * line.Quantity,
                TotalIncludingDiscountAndTaxesConsideringUnitDiscount = unitPriceWithTaxes * line.Quantity,
                ProductDetails = values.Where(av => av.Attribute != null).Select(av => new ProductDetail
                {
                    Code = av.Attribute.Code,
                    Type = av.Attribute.AttributeTypeCode,
                    State = av.Attribute.AllowSelection ? ProductAttributeState.IsFacet : ProductAttributeState.None,
                    BooleanValue = av.BooleanValue,
                    DateTimeValue = av.DateTimeValue,
                    DecimalValue = av.DecimalValue,
                    IntValue = av.IntValue,
                    ListValue = av.ListValue,
                    StringValue = av.StringValue,
                    Files = (av.Files ?? Enumerable.Empty<File>()).Select(f => new FileDetail { Path = f.Path, Title = f.Title, AlternateText = f.AlternateText }).ToList()
                }).ToList()
            };
        }

        /// <summary>
        /// The address as an order keeps it, with the names of its country and region in the basket's culture.
        /// </summary>
        private OrderAddress ToOrderAddress(Address address, int cultureId)
        {
            if (address == null)
            {
                return null;
            }

            var customerAddress = address as CustomerAddress;
            return new OrderAddress
            {
                Name = address.Name,
                FirstName = address.FirstName,
                MiddleName = address.MiddleName,
                LastName = address.LastName,
                CompanyName = address.Company,
                Address1 = address.Line1,
                Address2 = address.Line2,
                Address3 = address.Line3,
                ZipCode = address.ZipCode,
                CityName = address.City,
                CountryId = address.CountryId,
                CountryName = StoreServiceClient.CountryName(_storeServiceClient, address.CountryId, cultureId),
                RegionId = address.RegionId,
                RegionName = StoreServiceClient.RegionName(_storeServiceClient, address.CountryId, address.RegionId, cultureId),
                DigiCode = address.DigiCode,
                FloorNumber = address.Floor,
                EmailAddress = address.Email,
                PhoneNumber = address.PhoneNumber,
                MobileNumber = address.MobileNumber,
                FaxNumber = address.FaxNumber,
                AdditionalData = customerAddress == null ? new List<AdditionalDataItem>() : customerAddress.AdditionalData.ToList()
            };
        }

        /// <summary>
        /// A fingerprint of what the shopper sees of the basket: products, quantities, prices context, promo codes,
        /// shipping rate and addresses.
        /// </summary>
        private static string Hash(StoredBasket basket)
        {
            var text = string.Join("|", new object[] { basket.CurrencyId, basket.CultureId, basket.ShippingCountryId, basket.ShippingRateCode,
                string.Join(",", basket.Lines.Select(l => l.ProductId + ":" + l.Quantity)), string.Join(",", basket.PromoCodes) }
                .Concat(new[] { basket.BillingAddress, basket.ShippingAddress }.Select(a => a == null ? null : string.Join(",", a.Address1, a.ZipCode, a.CityName, a.CountryId, a.RegionId))));
            using (var sha = SHA256.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(text)));
            }
        }

        private class Pricing
        {
            public Dictionary<Guid, ReferenceProduct> Products;
            public List<Price> Prices;
            public Dictionary<Guid, Stock> Stocks;
            public Dictionary<string, Carrier> Carriers;

            /// <summary>
            /// The price of the highest quantity step reached, else of the lowest step.
            /// </summary>
            public Price Price(Guid productId, int quantity)
            {
                var prices = Prices.Where(p => p.ProductId == productId).OrderBy(p => p.Quantity).ToList();
                return prices.LastOrDefault(p => p.Quantity <= quantity) ?? prices.FirstOrDefault();
            }

            /// <summary>
            /// The quantity in stock; a product without a stock record is not available.
            /// </summary>
            public int Available(Guid productId)
            {
                Stock stock;
                if (!Stocks.TryGetValue(productId, out stock) || !stock.Available)
                    return 0;
                return stock.Unlimited ? int.MaxValue : stock.Quantity ?? 0;
            }
        }
    }
}
