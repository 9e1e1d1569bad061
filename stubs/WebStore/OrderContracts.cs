/* Stands in for the store server's data contracts of baskets, orders and customer addresses
   (Melreza.WebStore.Services.Contract.Data.Customer and .Data.Store), written from their callers. */
using System;
using System.Collections.Generic;
namespace Melreza.WebStore.Services.Contract.Data.Customer
{
    public class Address : Melreza.WebStore.Services.Contract.Data.Store.Address   // customer-profile address (WebStoreProfile.Addresses)
    {
        public Guid AddressId { get; set; }
        public string CountryName { get; set; } public string RegionName { get; set; }
        public List<Melreza.WebStore.Services.Contract.Data.Store.AdditionalDataItem> AdditionalData { get; set; } = new List<Melreza.WebStore.Services.Contract.Data.Store.AdditionalDataItem>(); // .Get<T>("gender") / .Update("gender", v)
    }
}
namespace Melreza.WebStore.Services.Contract.Data.Store
{
    public class Address   // raw (non-profile) address sent to the basket (CheckoutController.GetAddress)
    {
        public string Name { get; set; } public string FirstName { get; set; } public string MiddleName { get; set; } public string LastName { get; set; } public string Company { get; set; }
        public string Line1 { get; set; } public string Line2 { get; set; } public string Line3 { get; set; }
        public string ZipCode { get; set; } public string City { get; set; } public int CountryId { get; set; } public Guid? RegionId { get; set; }
        public string DigiCode { get; set; } public string Floor { get; set; } public string Email { get; set; }
        public string PhoneNumber { get; set; } public string MobileNumber { get; set; } public string FaxNumber { get; set; }
    }
    public class AdditionalDataItem { public string Code { get; set; } public object Value { get; set; } }
    public abstract class OrderHeader   // what a basket and an order share (cf. OrderHeaderControllerBase.GetModel)
    {
        public IEnumerable<OrderSubset> OrderSubsets { get; set; }
        public IEnumerable<string> PromoCodes { get; set; }
        public decimal OrderTotalIncludingDiscount { get; set; }
        public decimal OrderTotalIncludingTotalDiscountAndTaxes { get; set; }
        public decimal LineItemsTaxesConsideringUnitDiscount { get; set; }
        public decimal ShippingTaxesConsideringShippingDiscount { get; set; }
    }
    public class Basket : OrderHeader { }
    public class Order : OrderHeader
    {
        public Guid OrderId { get; set; }
        public int OrderNumber { get; set; } public OrderStatus Status { get; set; } public DateTimeOffset CreationDate { get; set; }
        public int CultureId { get; set; } public int CurrencyId { get; set; }
        public Guid CustomerId { get; set; }              // passed to Membership.GetUser(object providerUserKey)
        public bool IsAnonymousUser { get; set; }
        public OrderAddress BillingAddress { get; set; } public OrderAddress ShippingAddress { get; set; }
        public decimal OrderTaxes { get; set; }
        public decimal ShippingTotalIncludingDiscount { get; set; } public decimal ShippingTotalIncludingDiscountAndTaxes { get; set; }
    }
    public class OrderList { public IEnumerable<Order> Orders { get; set; } }
    public class OrderSubset
    {
        public Guid OrderSubsetId { get; set; } public bool IsVirtual { get; set; }
        public string ShippingRateCode { get; set; } public string ShippingRateDescription { get; set; }
        public string CarrierCode { get; set; } public string CarrierName { get; set; }
        public decimal ShippingRateValueIncludingDiscount { get; set; } public decimal ShippingRateValueIncludingDiscountAndTaxes { get; set; }
        public decimal OrderSubsetTotalIncludingDiscount { get; set; } public decimal OrderSubsetTotalIncludingDiscountAndTaxes { get; set; }
        public IEnumerable<LineItem> LineItems { get; set; }
        public IEnumerable<AdditionalDataItem> AdditionalData { get; set; }   // Code=="TrackingNumber" -> Value as string
    }
    public class LineItem
    {
        public Guid? ProductId { get; set; } public Guid OrderSubsetId { get; set; }
        public string SKU { get; set; } public string ProductName { get; set; } public string CatalogCode { get; set; } public string CatalogName { get; set; }
        public int Quantity { get; set; }
        public decimal UnitPriceIncludingUnitDiscount { get; set; } public decimal UnitPriceIncludingUnitDiscountAndUnitTaxesConsideringUnitDiscount { get; set; }
        public decimal TotalIncludingDiscount { get; set; } public decimal TotalIncludingDiscountAndTaxesConsideringUnitDiscount { get; set; }
        public IEnumerable<ProductDetail> ProductDetails { get; set; }
    }
    public class ProductDetail
    {
        public string Code { get; set; } public string Type { get; set; }   // "boolean"|"dateTime"|"decimal"|"integer"|"list"|"string"
        public ProductAttributeState State { get; set; }
        public bool? BooleanValue { get; set; } public DateTimeOffset? DateTimeValue { get; set; } public decimal? DecimalValue { get; set; } public int? IntValue { get; set; }
        public string ListValue { get; set; } public string StringValue { get; set; }
        public IEnumerable<FileDetail> Files { get; set; }
    }
    [Flags] public enum ProductAttributeState { None = 0, IsFacet = 1 }
    public class FileDetail { public string Path { get; set; } public string Title { get; set; } public string AlternateText { get; set; } }
    public class OrderAddress
    {
        public string Name { get; set; } public string FirstName { get; set; } public string MiddleName { get; set; } public string LastName { get; set; } public string CompanyName { get; set; }
        public string Address1 { get; set; } public string Address2 { get; set; } public string Address3 { get; set; }
        public string ZipCode { get; set; } public string CityName { get; set; } public int CountryId { get; set; } public string CountryName { get; set; } public Guid? RegionId { get; set; } public string RegionName { get; set; }
        public string DigiCode { get; set; } public string FloorNumber { get; set; } public string EmailAddress { get; set; }
        public string PhoneNumber { get; set; } public string MobileNumber { get; set; } public string FaxNumber { get; set; }
        public List<AdditionalDataItem> AdditionalData { get; set; }   // .Get<byte>("gender") / .Get<byte?>("gender")
    }
    public class BasketProductsCount { public int ProductsCount { get; set; } public int ProductsAndGiftsCount { get; set; } public int DistinctProductsCount { get; set; } public int DistinctProductsAndGiftsCount { get; set; } } // name invented
    public class BasketEntryResult { public Guid ProductId { get; set; } public int Quantity { get; set; } public BasketEntryState State { get; set; } }
    public enum BasketEntryState { Dispatched, PartialyDispatched, NoPrice, NoStock, ProductNotFound, Undeliverable, InvalidQuantity }
    public class PromoCodeEntryResult { public string PromoCode { get; set; } public PromoCodeEntryState State { get; set; } } // name invented
    public enum PromoCodeEntryState { PromoCodeApplied, PromoCodeRemoved }
    public class ShippingRateValue
    {
        public string ShippingRateCode { get; set; } public string ShippingRateDescription { get; set; }
        public string CarrierCode { get; set; } public string CarrierName { get; set; }
        public string LogoUrl { get; set; } public string LogoTitle { get; set; } public string LogoAlternateText { get; set; } public string LogoDescription { get; set; }
        public decimal Price { get; set; } public decimal PriceTaxIncluded { get; set; }
    }
    public abstract class SaveAsOrderResult { public bool Success { get; set; } }
    public class SaveAsOrderSuccessResult : SaveAsOrderResult { public Order Order { get; set; } }
    public class SaveAsOrderErrorResult : SaveAsOrderResult { public SaveAsOrderError Error { get; set; } }
    public class SaveAsOrderProductsUnavailableErrorResult : SaveAsOrderErrorResult { public IEnumerable<UnavailableProductInfo> UnavailableProducts { get; set; } }
    public enum SaveAsOrderError { AddressMissingError, BasketNotFoundError, EmptyBasketError, InconsistentBasketError, InvalidHashError, ProductNotFoundError, ShippingRateValueMissingError, ProductsUnavailableError }
    public class UnavailableProductInfo { public Guid ProductId { get; set; } public Guid OrderSubsetId { get; set; } public int AvailableQuantity { get; set; } }
    public enum OrderStatus { New, Approved, Canceled, FurtherInquiryRequired, InProcess, OnHold, PartiallyShipped, PaymentDue, ReceivedInvalidData, Rejected, Shipped, Transmitted }   // the set of OrderExtensions.GetStatus and its resources
    public enum OrderSortExpression { CreationDate }
    public enum OrderSortDirection { Asc, Desc }
    public class Payment { public Guid PaymentId { get; set; } public PaymentStatus Status { get; set; } }   // no member used by the site; the server keeps these
    public enum PaymentStatus { Pending, Approved, Rejected }
}

