/* Stands in for the store server's basket service contract in its client library (Melreza.WebStore.Client),
   with the operations BasketManager calls. */
using System;
using System.Collections.Generic;
using Melreza.WebStore.Services.Contract.Data.Store;
using Location = Melreza.WebStore.Services.Contract.Parameters.Store.Location;

namespace Melreza.WebStore.Client
{
    /// <summary>
    /// The baskets of the store, by user name (login or anonymous id) and basket name. Every change answers one result
    /// per product of the basket.
    /// </summary>
    public interface IBasketServiceClient
    {
        Basket GetBasket(string username, string basketName);
        IEnumerable<BasketEntryResult> UpdateBasket(string username, string basketName, int currencyId, int cultureId, Location location);
        IEnumerable<BasketEntryResult> AddProductsToBasket(string username, bool isAnonymous, string basketName, Guid productId, int quantity, int currencyId, int cultureId, Location location);
        string TransferBasket(string fromUsername, string toUsername, string basketName);
        BasketProductsCount GetBasketProductsCount(string username, string basketName);
        IEnumerable<BasketEntryResult> UpdateProductQuantity(string username, string basketName, Guid? orderSubsetId, Guid productId, int quantity);
        Dictionary<Guid, IEnumerable<ShippingRateValue>> GetShippingRateValues(string username, string basketName, int cultureId);
        IEnumerable<BasketEntryResult> SetShippingRateValues(string username, string basketName, Dictionary<Guid, string> shippingRateCodeByOrderSubsetId);
        IEnumerable<PromoCodeEntryResult> ApplyPromoCode(string username, string basketName, string promoCode);
        IEnumerable<PromoCodeEntryResult> RemovePromoCode(string username, string basketName, string promoCode);
        IEnumerable<BasketEntryResult> SetRawAddressToBasket(string username, string basketName, Address billingAddress, Address shippingAddress);
        IEnumerable<BasketEntryResult> SetCustomerAddressToBasket(string username, string basketName, Guid billingAddressId, Guid shippingAddressId);
        string GetBasketHash(string username, string basketName);
        SaveAsOrderResult SaveAsOrder(string username, string basketName, string basketHash, string userHostName, string channel);
    }
}
