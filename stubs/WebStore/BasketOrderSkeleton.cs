/* SKELETON - to be replaced by the working replacement. */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Melreza.WebStore.Services.Contract.Data.Store;
using Location = Melreza.WebStore.Services.Contract.Parameters.Store.Location;

namespace Melreza.WebStore.Client
{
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
    public interface IOrderServiceClient
    {
        OrderList GetOrders(string username, OrderSortExpression sortExpression, OrderSortDirection sortDirection, int limit, int page, bool flag1, bool flag2);
        Order GetOrder(string username, Guid orderId);
        Order GetOrder(string username, int orderNumber);
        void UpdateOrderStatus(Guid orderId, OrderStatus status);
        void AddPayment(Guid orderId, Payment payment);
        void UpdatePaymentStatus(Guid paymentId, PaymentStatus status);
        void UpdateOrderAdditionalData(Guid orderId, List<AdditionalDataItem> additionalData);
    }

}
namespace Melreza.WebStore.Client.Web.Security
{
    public class WebStoreMembershipUser : System.Web.Security.MembershipUser { public Melreza.WebStore.Client.Web.Profile.WebStoreProfile Profile { get; } }
}
namespace Melreza.WebStore.Client.Web.Profile
{
    public class WebStoreProfile : System.Web.Profile.ProfileBase   // base of src YosemiteProfile
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string MiddleName { get; set; }
        public IList<Melreza.WebStore.Services.Contract.Data.Customer.Address> Addresses { get; }  // FirstOrDefault/Add/Remove
    }
}

namespace Melreza.WebStore.Client.Melreza_WebStore_Extensions_Newsletter { public enum UpdatingStatus { OK, Error } }
