/*
 * Maps the <yosemite> section onto typed properties through ConfigurationSection's indexer. Each
 * property reads and writes this[name] with a private name constant, and its ConfigurationProperty
 * attribute declares that same constant, so both always agree. Every property is optional, and an
 * absent scalar falls back to its DefaultValue. An absent child element or collection reads as an
 * instance with default values rather than null. Values are read once per section load and shared
 * by whoever resolves this configuration, for example RouteConfig, ViewEngineConfig and the
 * controllers.
 */
using System.Configuration;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Configuration
{
    /// <summary>
    /// The site's &lt;yosemite&gt; section of web.config.
    /// </summary>
    public class YosemiteConfiguration : ConfigurationSection
    {
        /// <summary>
        /// Accepted values of the basketCount attribute. The attribute text is converted to these
        /// names when the section loads, and a value matching none of them makes loading fail.
        /// </summary>
        public enum BasketCountValue
        {
            DistinctProductsCount,
            ProductsCount,
            ProductsAndGiftsCount,
            DistinctProductsAndGiftsCount
        }

        /// <summary>
        /// Names as written in web.config. Renaming a constant changes the expected attribute or
        /// element name in every existing configuration file.
        /// </summary>
        private const string ThemePropertyName = "theme";
        private const string BasketNamePropertyName = "basketName";
        private const string BasketCountPropertyName = "basketCount";
        private const string HomeCategoryPropertyName = "homeCategory";
        private const string CommercialBrandPropertyName = "commercialBrand";
        private const string DefaultProductCountPropertyName = "defaultProductCount";
        private const string MaxQuantityPropertyName = "maxQuantity";
        private const string MaxCategoriesDepthPropertyName = "maxCategoriesDepth";
        private const string NoContentItemsUrlPatternPropertyName = "noContentItemsUrlPattern";
        private const string ContactEmailAddressPropertyName = "contactEmailAddress";
        private const string ProductImageAttributeCodePropertyName = "productImageAttributeCode";
        private const string ProductImagesAttributeCodePropertyName = "productImagesAttributeCode";
        private const string ProductDefaultImagePathPropertyName = "productDefaultImagePath";
        private const string AnalyticsPropertyName = "analytics";
        private const string EmailsPropertyName = "emails";
        private const string PaymentsPropertyName = "payments";
        private const string CachesPropertyName = "caches";
        private const string TaxDisplayingPropertyName = "taxDisplaying";
        private const string ProductListsPropertyName = "productLists";
        private const string PreLoadPropertyName = "preLoad";
        private const string SearchPropertyName = "search";

        /// <summary>
        /// ViewEngineConfig reads this once at startup to put ~/Themes/{theme}/Views ahead of the
        /// default view folders. With "Blue", views are sought under ~/Themes/Blue/Views first.
        /// </summary>
        [ConfigurationProperty(ThemePropertyName, IsRequired = false)]
        public string Theme
        {
            get { return (string)this[ThemePropertyName]; }
            set { this[ThemePropertyName] = value; }
        }

        [ConfigurationProperty(BasketNamePropertyName, IsRequired = false, DefaultValue = "Default")]
        public string BasketName
        {
            get { return (string)this[BasketNamePropertyName]; }
            set { this[BasketNamePropertyName] = value; }
        }

        /// <summary>
        /// Absent means DistinctProductsCount; any other value must be spelled as one of the enum
        /// names.
        /// </summary>
        [ConfigurationProperty(BasketCountPropertyName, IsRequired = false, DefaultValue = BasketCountValue.DistinctProductsCount)]
        public BasketCountValue BasketCount
        {
            get { return (BasketCountValue)this[BasketCountPropertyName]; }
            set { this[BasketCountPropertyName] = value; }
        }

        [ConfigurationProperty(HomeCategoryPropertyName, IsRequired = false)]
        public string HomeCategory
        {
            get { return (string)this[HomeCategoryPropertyName]; }
            set { this[HomeCategoryPropertyName] = value; }
        }

        [ConfigurationProperty(CommercialBrandPropertyName, IsRequired = false)]
        public string CommercialBrand
        {
            get { return (string)this[CommercialBrandPropertyName]; }
            set { this[CommercialBrandPropertyName] = value; }
        }

        /// <summary>
        /// This and the other int settings must parse as integers, or the section fails to load. No
        /// validator bounds them, so zero or negative values load as given.
        /// </summary>
        [ConfigurationProperty(DefaultProductCountPropertyName, IsRequired = false, DefaultValue = 15)]
        public int DefaultProductCount
        {
            get { return (int)this[DefaultProductCountPropertyName]; }
            set { this[DefaultProductCountPropertyName] = value; }
        }

        [ConfigurationProperty(MaxQuantityPropertyName, IsRequired = false, DefaultValue = 10)]
        public int MaxQuantity
        {
            get { return (int)this[MaxQuantityPropertyName]; }
            set { this[MaxQuantityPropertyName] = value; }
        }

        /// <summary>
        /// Like the other counts, no range is enforced here; a depth of 0 or a negative value is
        /// accepted when the section loads.
        /// </summary>
        [ConfigurationProperty(MaxCategoriesDepthPropertyName, IsRequired = false, DefaultValue = 2)]
        public int MaxCategoriesDepth
        {
            get { return (int)this[MaxCategoriesDepthPropertyName]; }
            set { this[MaxCategoriesDepthPropertyName] = value; }
        }

        [ConfigurationProperty(NoContentItemsUrlPatternPropertyName, IsRequired = false)]
        public string NoContentItemsUrlPattern
        {
            get { return (string)this[NoContentItemsUrlPatternPropertyName]; }
            set { this[NoContentItemsUrlPatternPropertyName] = value; }
        }

        [ConfigurationProperty(ContactEmailAddressPropertyName, IsRequired = false)]
        public string ContactEmailAddress
        {
            get { return (string)this[ContactEmailAddressPropertyName]; }
            set { this[ContactEmailAddressPropertyName] = value; }
        }

        /// <summary>
        /// Compared ignoring case with product detail codes in the basket. The first matching
        /// detail's first file becomes the line image, and if no code matches, lines show no image.
        /// </summary>
        [ConfigurationProperty(ProductImageAttributeCodePropertyName, IsRequired = false)]
        public string ProductImageAttributeCode
        {
            get { return (string)this[ProductImageAttributeCodePropertyName]; }
            set { this[ProductImageAttributeCodePropertyName] = value; }
        }

        /// <summary>
        /// A separate setting from ProductImageAttributeCode; the basket image lookup uses only the
        /// singular one.
        /// </summary>
        [ConfigurationProperty(ProductImagesAttributeCodePropertyName, IsRequired = false)]
        public string ProductImagesAttributeCode
        {
            get { return (string)this[ProductImagesAttributeCodePropertyName]; }
            set { this[ProductImagesAttributeCodePropertyName] = value; }
        }

        [ConfigurationProperty(ProductDefaultImagePathPropertyName, IsRequired = false)]
        public string ProductDefaultImagePath
        {
            get { return (string)this[ProductDefaultImagePathPropertyName]; }
            set { this[ProductDefaultImagePathPropertyName] = value; }
        }

        /// <summary>
        /// Nested &lt;analytics&gt; element; when absent, reading gives an element with default
        /// values, not null.
        /// </summary>
        [ConfigurationProperty(AnalyticsPropertyName, IsRequired = false)]
        public AnalyticsElement Analytics
        {
            get { return (AnalyticsElement)this[AnalyticsPropertyName]; }
            set { this[AnalyticsPropertyName] = value; }
        }

        /// <summary>
        /// ConfigurationCollection sets the child tag names for this collection: entries are added
        /// with &lt;email&gt;, and &lt;clear&gt; and &lt;remove&gt; edit inherited entries.
        /// </summary>
        [ConfigurationProperty(EmailsPropertyName, IsRequired = false)]
        [ConfigurationCollection(typeof(TemplateElement), AddItemName = "email", ClearItemsName = "clear", RemoveItemName = "remove")]
        public EmailCollection Emails
        {
            get { return (EmailCollection)this[EmailsPropertyName]; }
            set { this[EmailsPropertyName] = value; }
        }

        [ConfigurationProperty(PaymentsPropertyName, IsRequired = false)]
        [ConfigurationCollection(typeof(PaymentModeElement), AddItemName = "payment", ClearItemsName = "clear", RemoveItemName = "remove")]
        public PaymentModeCollection Payments
        {
            get { return (PaymentModeCollection)this[PaymentsPropertyName]; }
            set { this[PaymentsPropertyName] = value; }
        }

        [ConfigurationProperty(CachesPropertyName, IsRequired = false)]
        [ConfigurationCollection(typeof(CacheProfileElement), AddItemName = "cache", ClearItemsName = "clear", RemoveItemName = "remove")]
        public CacheProfileCollection Caches
        {
            get { return (CacheProfileCollection)this[CachesPropertyName]; }
            set { this[CachesPropertyName] = value; }
        }

        /// <summary>
        /// Per-country entries written as &lt;country&gt; elements of type
        /// CountryDisplayTaxElement. Like the other collections, an absent &lt;taxDisplaying&gt;
        /// reads as an empty collection.
        /// </summary>
        [ConfigurationProperty(TaxDisplayingPropertyName, IsRequired = false)]
        [ConfigurationCollection(typeof(CountryDisplayTaxElement), AddItemName = "country", ClearItemsName = "clear", RemoveItemName = "remove")]
        public TaxDisplayingCollection TaxDisplaying
        {
            get { return (TaxDisplayingCollection)this[TaxDisplayingPropertyName]; }
            set { this[TaxDisplayingPropertyName] = value; }
        }

        [ConfigurationProperty(ProductListsPropertyName, IsRequired = false)]
        public ProductListsElement ProductLists
        {
            get { return (ProductListsElement)this[ProductListsPropertyName]; }
            set { this[ProductListsPropertyName] = value; }
        }

        /// <summary>
        /// Entries are written as &lt;request&gt; elements of type RequestElement; an absent
        /// &lt;preLoad&gt; reads as an empty collection.
        /// </summary>
        [ConfigurationProperty(PreLoadPropertyName, IsRequired = false)]
        [ConfigurationCollection(typeof(RequestElement), AddItemName = "request", ClearItemsName = "clear", RemoveItemName = "remove")]
        public PreLoadCollection PreLoad
        {
            get { return (PreLoadCollection)this[PreLoadPropertyName]; }
            set { this[PreLoadPropertyName] = value; }
        }

        /// <summary>
        /// SearchController takes PageSize from here as the number of index hits to request. With
        /// 50, a search lists at most 50 found ids plus members of their variant families.
        /// </summary>
        [ConfigurationProperty(SearchPropertyName, IsRequired = false)]
        public SearchElement Search
        {
            get { return (SearchElement)this[SearchPropertyName]; }
            set { this[SearchPropertyName] = value; }
        }
    }
}
