/* SKELETON - to be replaced by the working replacement. */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Melreza.WebStore.Services.Contract.Data.Store;
using Location = Melreza.WebStore.Services.Contract.Parameters.Store.Location;

namespace Melreza.WebStore.Client
{
    // ---- service clients ----
    public interface ICatalogServiceClient : ICatalogServiceClientBase
    {
        ServiceQueryable<BaseProduct> Products { get; }
        ServiceQueryable<Catalog> Catalogs { get; }
        ServiceQueryable<Category> Categories { get; }
        ServiceQueryable<CategoryProduct> CategoryProducts { get; }
        ServiceQueryable<Brand> Brands { get; }
        ServiceQueryable<Carrier> Carriers { get; }
        ServiceQueryable<Currency> Currencies { get; }
        ServiceQueryable<Attribute> Attributes { get; }
        ServiceQueryable<AttributeValue> AttributeValues { get; }
        ServiceQueryable<Price> Prices { get; }
        ServiceQueryable<ProductLink> ProductLinks { get; }
        ServiceQueryable<Metadata> Metadatas { get; }
        ServiceQueryable<Category_Banner> Category_Banner { get; }
        ServiceQueryable<Home_Banner> Home_Banner { get; }
        ServiceQueryable<Reinsurance_Block> Reinsurance_Block { get; }
        ServiceQueryable<Password_Question> Password_Question { get; }
        ServiceQueryable<StandardContent> StandardContents { get; }
    }
    public class ServiceQueryable<T> : IOrderedQueryable<T>
    {
        public Type ElementType => typeof(T); public Expression Expression => null; public IQueryProvider Provider => null;
        public IEnumerator<T> GetEnumerator() => null; System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => null;
        public ServiceQueryable<T> Include<TProperty>(Expression<Func<T, TProperty>> path) => this;
    }
    // ---- catalog entities missing from src/Client ----
    public class BaseProduct
    {
        public virtual Guid ProductId { get; set; }
        public virtual string Name { get; set; }
        public virtual string ShortDescription { get; set; }
        public virtual string LongDescription { get; set; }
        public virtual string AdditionalDescription { get; set; }
        public virtual bool IsOnline { get; set; }
        public virtual string ProductTypeCode { get; set; }
        public virtual Guid? BrandId { get; set; }
        public virtual Brand Brand { get; set; }
        public virtual Guid CatalogId { get; set; }
        public virtual Catalog Catalog { get; set; }
        public virtual IEnumerable<AttributeValue> AttributeValues { get; set; }
        public virtual IEnumerable<CategoryProduct> ProductCategories { get; set; }
    }
    public class VariableProduct : BaseProduct   // NOT a ReferenceProduct (no SKU)
    {
        public virtual string Code { get; set; }
        public virtual VariantProduct DefaultVariantProduct { get; set; }
        public virtual IEnumerable<VariantProduct> VariantProducts { get; set; }
    }
    public class BundleProduct : ReferenceProduct { }   // must derive from ReferenceProduct (SEOManager cast, PreloadManager:360)
    public class Attribute
    {
        public virtual Guid AttributeId { get; set; }
        public virtual string Code { get; set; }
        public virtual string Name { get; set; }
        public virtual string AttributeTypeCode { get; set; }   // "boolean"|"datetime"|"decimal"|"integer"|"list"|"string"
        public virtual string ProductTypeCode { get; set; }
        public virtual bool AllowFilter { get; set; }
        public virtual bool AllowSelection { get; set; }
        public virtual bool ShowInProductDetail { get; set; }
        public virtual int Order { get; set; }
    }
    public class File
    {
        public virtual string Name { get; set; }
        public virtual string Title { get; set; }
        public virtual string AlternateText { get; set; }
        public virtual string Description { get; set; }
        public virtual string Path { get; set; }
        public virtual FileType Type { get; set; }
    }
    public enum FileType { Picture /* + others */ }
    public class Carrier { public virtual string Code { get; set; } public virtual File File { get; set; } }
    public class Currency { public virtual int CurrencyId { get; set; } public virtual string Code { get; set; } public virtual string Symbol { get; set; } public virtual bool IsDefault { get; set; } }
    public class Continent { } public class Discount { } public class OrderChannel { } public class Region { } public class Supplier { } public class TaxDetail { }
    public static class StatusType { public const byte Ok = 0; }        // compared with byte Status of Category_Banner/StandardContent
    public static class MetadataStatus { public const byte IsActive = 0; } // compared with byte Metadata.Status
}
namespace Melreza.WebStore.Client.Queries { }   // namespace must exist (CatalogManager.7 using); nothing used

namespace Melreza.WebStore.Client.Melreza_WebStore_Extensions_AdaptiveImages { public class Configuration { public int[] Widths { get; set; } } }
