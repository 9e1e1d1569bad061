using System;
using System.Collections.Generic;
using Melreza.WebStore.Services.Contract.Data.Store;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers
{
    /// <summary>
    /// Basket manager interface
    /// </summary>
    public interface IBasketManager
    {
        /// <summary>
        /// Gets the <see cref="Basket" />
        /// </summary>
        Basket Basket { get; }

        /// <summary>
        /// Basket items count
        /// </summary>
        /// <returns>Number of products in the Basket</returns>
        int BasketCount();

        /// <summary>
        /// Adds a product into the Basket with a given quantity
        /// </summary>
        /// <param name="productId">Product unique identifier</param>
        /// <param name="quantity">Product quantity</param>
        /// <returns>True if the product has been successfully added</returns>
        bool AddProduct(Guid productId, int quantity);

        /// <summary>
        /// Adds a promotional code to the Basket
        /// </summary>
        /// <param name="promoCode">Promotional code to add</param>
        void AddPromoCode(string promoCode);

        /// <summary>
        /// Gets available shipping rates
        /// </summary>
        /// <returns>Available shipping rates</returns>
        Dictionary<Guid, IEnumerable<ShippingRateValue>> GetShippingRates();

        /// <summary>
        /// Modifies a product quantity in the Basket
        /// </summary>
        /// <param name="orderSubsetId">Subset order unique identifier</param>
        /// <param name="previousProductId">Product to modify unique identifier</param>
        /// <param name="productId">Product replacement unique identifier</param>
        /// <param name="quantity">Product quantity</param>
        void Modify(Guid orderSubsetId, Guid previousProductId, Guid productId, int quantity);

        /// <summary>
        /// Removes a product from the Basket
        /// </summary>
        /// <param name="orderSubsetId">Subset order unique identifier</param>
        /// <param name="productId">Product unique identifier</param>
        void Remove(Guid orderSubsetId, Guid productId);

        /// <summary>
        /// Removes a promotional code from the Basket
        /// </summary>
        /// <param name="promoCode">Promotional code to remove</param>
        void RemovePromoCode(string promoCode);

        /// <summary>
        /// Sets shipping rates in the Basket
        /// </summary>
        /// <param name="shippingRates">Shipping rates to set per order subset in the Basket</param>
        void SetShippingRates(Dictionary<Guid, string> shippingRates);

        /// <summary>
        /// Transfers an anonymous Basket to an authenticated one
        /// </summary>
        /// <param name="username">Username of the user account to transfer the anonymous Basket to</param>
        void TransfertBasketTo(string username);

        /// <summary>
        /// Transfers an authenticated Basket to an anonymous one
        /// </summary>
        void TransfertBasketToAnonymous();

        /// <summary>
        /// Updates the Basket
        /// </summary>
        void UpdateBasket();

        /// <summary>
        /// Updates the addresses of the basket.
        /// </summary>
        /// <param name="shippingAddress">The raw shipping address.</param>
        /// <param name="billingAddress">The raw billing address.</param>
        void SetRawAddresses(Address shippingAddress, Address billingAddress);

        /// <summary>
        /// Sets shipping and billing addresses ids in the Basket
        /// </summary>
        /// <param name="shippingAddressId">Unique identifier of the address that will be used as the shipping address</param>
        /// <param name="billingAddressId">Unique identifier of the address that will be used as the billing address</param>
        void SetAddresses(Guid shippingAddressId, Guid? billingAddressId);

        /// <summary>
        /// Updates the quantity of a product in the Basket
        /// </summary>
        /// <param name="orderSubsetId">Subset order unique identifier</param>
        /// <param name="productId">Product unique identifier</param>
        /// <param name="quantity">Product quantity</param>
        void UpdateQuantity(Guid orderSubsetId, Guid productId, int quantity);

        /// <summary>
        /// Gets basket hash
        /// </summary>
        /// <returns>Basket hash</returns>
        string GetBasketHash();

        /// <summary>
        /// Transforms the basket in an order
        /// </summary>
        /// <param name="basketHash">Basket hash</param>
        /// <param name="channel">The sales channel, or null.</param>
        /// <returns>A <see cref="SaveAsOrderResult"/> object</returns>
        SaveAsOrderResult SaveAsOrder(string basketHash, string channel = null);
    }
}
