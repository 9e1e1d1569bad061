/* Stands in for the store server's catalog: the objects its catalog service answers, read from the sample store's
   Data/Catalog.xml for one culture, currency and country (texts of that culture, prices of that currency with the
   country's taxes). Navigation properties are set both ways, so every path a query includes is already loaded. */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Melreza.WebStore.Client;
using Melreza.WebStore.Client.Server;

namespace Melreza.WebStore.Services.Contract.Data.Catalog
{
    /// <summary>
    /// Builds, once for each triple of culture, currency and country, a fully linked object graph
    /// from the shared parsed XML root. For keeps each instance behind a Lazy in a concurrent
    /// dictionary, so concurrent callers asking for one triple get the same object. The constructor
    /// reads the sections in a fixed order because later sections look up earlier ones by code.
    /// Files come first, then brands, carriers and attributes, then catalogs with their nested
    /// categories, then products and variants with their prices. A second pass over the products
    /// adds links and bundle items, which can name any product. Metadata and content blocks come
    /// last.
    /// </summary>
    public class CatalogData
    {
        private static readonly Lazy<XElement> Source = new Lazy<XElement>(() => SampleData.Load("Catalog.xml").Root);
        private static readonly ConcurrentDictionary<Tuple<int, int, int>, Lazy<CatalogData>> Instances = new ConcurrentDictionary<Tuple<int, int, int>, Lazy<CatalogData>>();

        private readonly int _cultureId;
        private readonly Dictionary<string, ExtendedFile> _files;
        private readonly Dictionary<string, ExtendedCategory> _categories = new Dictionary<string, ExtendedCategory>();
        private readonly Dictionary<string, ReferenceProduct> _references = new Dictionary<string, ReferenceProduct>();

        /// <summary>
        /// The catalog as the service answers it for a culture (LCID), a currency and a country.
        /// </summary>
        public static CatalogData For(int cultureId, int currencyId, int countryId)
        {
            return Instances.GetOrAdd(Tuple.Create(cultureId, currencyId, countryId), k => new Lazy<CatalogData>(() => new CatalogData(cultureId, currencyId, countryId))).Value;
        }

        /// <summary>Every product: standard, bundle, variable and variant products.</summary>
        public List<BaseProduct> Products { get; private set; }
        public List<Client.Catalog> Catalogs { get; private set; }
        public List<Category> Categories { get; private set; }
        public List<CategoryProduct> CategoryProducts { get; private set; }
        public List<Brand> Brands { get; private set; }
        public List<Carrier> Carriers { get; private set; }
        public List<Client.Attribute> Attributes { get; private set; }
        public List<AttributeValue> AttributeValues { get; private set; }
        /// <summary>The prices of the currency, one per reference product that has one.</summary>
        public List<Price> Prices { get; private set; }
        public List<ProductLink> ProductLinks { get; private set; }
        public List<Metadata> Metadatas { get; private set; }
        public List<Category_Banner> Category_Banners { get; private set; }
        public List<Home_Banner> Home_Banners { get; private set; }
        public List<Reinsurance_Block> Reinsurance_Blocks { get; private set; }
        public List<Password_Question> Password_Questions { get; private set; }
        public List<StandardContent> StandardContents { get; private set; }

        private CatalogData(int cultureId, int currencyId, int countryId)
        {
            _cultureId = cultureId;
            XElement root = Source.Value;
            XElement tax = root.Element("taxes").Elements("tax").FirstOrDefault(t => (int)t.Attribute("country") == countryId);

            _files = root.Element("files").Elements("file").ToDictionary(e => (string)e.Attribute("code"), e => new ExtendedFile
            {
                FileId = SampleData.Id("file", (string)e.Attribute("code")),
                Name = System.IO.Path.GetFileName((string)e.Attribute("path")),
                Path = (string)e.Attribute("path"),
                Title = Text(e, "title"),
                AlternateText = Text(e, "alternateText"),
                Description = Text(e, "description"),
                Type = FileType.Picture
            });
            Brands = root.Element("brands").Elements("brand").Select(e => (Brand)new ExtendedBrand
            {
                BrandId = SampleData.Id("brand", (string)e.Attribute("code")),
                Code = (string)e.Attribute("code"),
                LogoFileId = _files[(string)e.Attribute("logo")].FileId,
                LogoFile = _files[(string)e.Attribute("logo")],
                Products = new List<BaseProduct>(),
                Metadatas = new List<BrandMetadata>()
            }).ToList();
            Carriers = root.Element("carriers").Elements("carrier").Select(e => (Carrier)new ExtendedCarrier
            {
                CarrierId = SampleData.Id("carrier", (string)e.Attribute("code")),
                Code = (string)e.Attribute("code"),
                Name = Text(e, "name"),
                File = _files[(string)e.Attribute("logo")],
                Metadatas = new List<CarrierMetadata>()
            }).ToList();
            Attributes = root.Element("attributes").Elements("attribute").Select(e => new Client.Attribute
            {
                AttributeId = SampleData.Id("attribute", (string)e.Attribute("productType") + "/" + (string)e.Attribute("code")),
                Code = (string)e.Attribute("code"),
                Name = Text(e, "name"),
                AttributeTypeCode = (string)e.Attribute("type"),
                ProductTypeCode = (string)e.Attribute("productType"),
                AllowFilter = (bool?)e.Attribute("filter") ?? false,
                AllowSelection = (bool?)e.Attribute("selection") ?? false,
                ShowInProductDetail = (bool?)e.Attribute("detail") ?? false,
                Order = (int)e.Attribute("order")
            }).ToList();

            Catalogs = new List<Client.Catalog>();
            Categories = new List<Category>();
            foreach (XElement e in root.Element("catalogs").Elements("catalog"))
            {
                var catalog = new ExtendedCatalog
                {
                    CatalogId = SampleData.Id("catalog", (string)e.Attribute("code")),
                    Code = (string)e.Attribute("code"),
                    Name = Text(e, "name"),
                    ShortDescription = Text(e, "shortDescription"),
                    LongDescription = Text(e, "longDescription"),
                    Files = new List<File> { _files[(string)e.Attribute("picture")] },
                    Categories = new List<Category>(),
                    Products = new List<BaseProduct>(),
                    Metadatas = new List<CatalogMetadata>()
                };
                Catalogs.Add(catalog);
                foreach (XElement category in e.Elements("category"))
                    AddCategory(catalog, category, null, 0);
            }

            CategoryProducts = new List<CategoryProduct>();
            AttributeValues = new List<AttributeValue>();
            Prices = new List<Price>();
            Products = new List<BaseProduct>();
            foreach (XElement e in root.Element("products").Elements("product"))
            {
                var catalog = (ExtendedCatalog)Catalogs.Single(c => c.Code == (string)e.Attribute("catalog"));
                var brand = Brands.SingleOrDefault(b => b.Code == (string)e.Attribute("brand"));
                BaseProduct product = (string)e.Attribute("kind") == "variable" ? new ExtendedVariableProduct { Code = (string)e.Attribute("code"), Metadatas = new List<VariableProductMetadata>() }
                    : (string)e.Attribute("kind") == "bundle" ? new ExtendedBundleProduct { BundleItems = new List<BundleItem>(), Metadatas = new List<BundleMetadata>() }
                    : (BaseProduct)new ExtendedStandardProduct { Metadatas = new List<StandardProductMetadata>() };
                product.Name = Text(e, "name");
                product.ShortDescription = Text(e, "shortDescription");
                product.LongDescription = Text(e, "longDescription");
                product.AdditionalDescription = Text(e, "additionalDescription");
                product.ProductTypeCode = (string)e.Attribute("productType");
                product.BrandId = brand == null ? (Guid?)null : brand.BrandId;
                product.Brand = brand;
                if (brand != null)
                    ((List<BaseProduct>)brand.Products).Add(product);
                AddProduct(product, e, catalog, product.ProductTypeCode, currencyId, tax);

                var variableProduct = product as VariableProduct;
                if (variableProduct != null)
                {
                    variableProduct.VariantProducts = e.Elements("variant").Select(v =>
                    {
                        var variant = new ExtendedVariantProduct
                        {
                            VariableProductId = product.ProductId,
                            VariableProduct = variableProduct,
                            IsDefault = (bool?)v.Attribute("default") ?? false,
                            Order = (int)v.Attribute("order"),
                            Metadatas = new List<VariantMetadata>()
                        };
                        AddProduct(variant, v, catalog, product.ProductTypeCode, currencyId, tax);
                        return variant;
                    }).ToList();
                    variableProduct.DefaultVariantProduct = variableProduct.VariantProducts.Single(v => v.IsDefault);
                }
            }

            ProductLinks = new List<ProductLink>();
            foreach (XElement e in root.Element("products").Elements("product"))
            {
                BaseProduct product = Product((string)e.Attribute("sku") ?? (string)e.Attribute("code"));
                foreach (XElement link in e.Elements("link"))
                {
                    ProductLink productLink = (string)link.Attribute("type") == "up" ? new UpSellingProductLink() : (ProductLink)new CrossSellingProductLink();
                    productLink.ProductLinkId = SampleData.Id("productLink", (string)link.Attribute("type") + "/" + product.ProductId + "/" + (string)link.Attribute("product"));
                    productLink.ProductId = product.ProductId;
                    productLink.Product = product;
                    productLink.LinkedProduct = Product((string)link.Attribute("product"));
                    productLink.LinkedProductId = productLink.LinkedProduct.ProductId;
                    productLink.Order = (int)link.Attribute("order");
                    ProductLinks.Add(productLink);
                }
                var bundle = product as ExtendedBundleProduct;
                foreach (XElement item in e.Elements("item"))
                {
                    var bundled = _references[(string)item.Attribute("product")];
                    var bundleItem = new BundleItem
                    {
                        BundleProductId = bundle.ProductId,
                        BundleProduct = bundle,
                        BundledProductId = bundled.ProductId,
                        BundledProduct = bundled,
                        Quantity = (int)item.Attribute("quantity"),
                        Order = (int)item.Attribute("order")
                    };
                    ((List<BundleItem>)bundle.BundleItems).Add(bundleItem);
                    ((List<BundleItem>)bundled.BundlingItems).Add(bundleItem);
                }
            }

            Metadatas = root.Element("metadatas").Elements("metadata").Select(e => AddMetadata(e, (string)e.Attribute("for"))).ToList();
            Password_Questions = root.Element("passwordQuestions").Elements("question").Select(e => new Password_Question
            {
                ContentItemId = SampleData.Id("content", (string)e.Attribute("code")),
                Code = (string)e.Attribute("code"),
                Question = Text(e, "question"),
                Status = StatusType.Ok
            }).ToList();
            Home_Banners = root.Element("homeBanners").Elements("banner").Select(e => new Home_Banner
            {
                ContentItemId = SampleData.Id("content", "HOME/" + (string)e.Attribute("code")),
                Code = (string)e.Attribute("code"),
                Url = Text(e, "url"),
                New_Tab = (bool?)e.Attribute("newTab"),
                Content = Text(e, "content"),
                ImageId = _files[(string)e.Attribute("image")].FileId,
                Image = _files[(string)e.Attribute("image")],
                Status = StatusType.Ok
            }).ToList();
            Category_Banners = root.Element("categoryBanners").Elements("banner").Select(e =>
            {
                var category = _categories[(string)e.Attribute("category")];
                var banner = new CatalogCategoryCategory_Banner
                {
                    ContentItemId = SampleData.Id("content", "CATEGORY/" + (string)e.Attribute("code")),
                    Code = (string)e.Attribute("code"),
                    Url = Text(e, "url"),
                    Content = Text(e, "content"),
                    ImageId = _files[(string)e.Attribute("image")].FileId,
                    Image = _files[(string)e.Attribute("image")],
                    Status = StatusType.Ok,
                    CatalogCategory_AssociationId = category.CategoryId,
                    CatalogCategory_Association = category
                };
                ((List<CatalogCategoryCategory_Banner>)category.Category_Banner).Add(banner);
                return (Category_Banner)banner;
            }).ToList();
            Reinsurance_Blocks = root.Element("reinsuranceBlocks").Elements("block").Select(e => new Reinsurance_Block
            {
                ContentItemId = SampleData.Id("content", "REINSURANCE/" + (string)e.Attribute("code")),
                Code = (string)e.Attribute("code"),
                Title = Text(e, "title"),
                Content = Text(e, "content"),
                ImageId = _files[(string)e.Attribute("image")].FileId,
                Image = _files[(string)e.Attribute("image")],
                Status = StatusType.Ok
            }).ToList();
            StandardContents = root.Element("standardContents").Elements("content").Select(e => new StandardContent
            {
                ContentItemId = SampleData.Id("content", (string)e.Attribute("code")),
                Code = (string)e.Attribute("code"),
                Title = Text(e, "title"),
                Subtitle = Text(e, "subtitle"),
                Content = Text(e, "content"),
                MetaTitle = Text(e, "metaTitle"),
                MetaDescription = Text(e, "metaDescription"),
                MainImageId = e.Attribute("image") == null ? (Guid?)null : _files[(string)e.Attribute("image")].FileId,
                MainImage = e.Attribute("image") == null ? null : _files[(string)e.Attribute("image")],
                Status = StatusType.Ok
            }).ToList();
        }

        /// <summary>
        /// The attribute of a localized text: the culture's own (from a &lt;t lcid="..."&gt; child) or else the
        /// default one.
        /// </summary>
        private string Text(XElement element, string name)
        {
            return element.Elements("t").Where(t => (int)t.Attribute("lcid") == _cultureId).Select(t => (string)t.Attribute(name)).FirstOrDefault(v => v != null)
                ?? (string)element.Attribute(name);
        }

        private BaseProduct Product(string skuOrCode)
        {
            return Products.Single(p => p.ProductId == SampleData.Id("product", skuOrCode));
        }

        private void AddCategory(ExtendedCatalog catalog, XElement e, ExtendedCategory parent, int order)
        {
            var category = new ExtendedCategory
            {
                CategoryId = SampleData.Id("category", catalog.Code + "/" + (string)e.Attribute("code")),
                CatalogId = catalog.CatalogId,
                Catalog = catalog,
                Code = (string)e.Attribute("code"),
                IsOnline = (bool?)e.Attribute("online") ?? true,
                Name = Text(e, "name"),
                ShortDescription = Text(e, "shortDescription"),
                LongDescription = Text(e, "longDescription"),
                Files = new List<File>(),
                CategoryProducts = new List<CategoryProduct>(),
                ChildCategoryHierarchies = new List<CategoryHierarchy>(),
                ParentCategoryHierarchies = new List<CategoryHierarchy>(),
                Category_Banner = new List<CatalogCategoryCategory_Banner>(),
                Metadatas = new List<CatalogCategoryMetadata>()
            };
            ((List<Category>)catalog.Categories).Add(category);
            Categories.Add(category);
            _categories.Add(catalog.Code + "/" + category.Code, category);
            if (parent != null)
            {
                var hierarchy = new CategoryHierarchy { CategoryId = category.CategoryId, Category = category, ParentCategoryId = parent.CategoryId, ParentCategory = parent, Order = order };
                ((List<CategoryHierarchy>)category.ParentCategoryHierarchies).Add(hierarchy);
                ((List<CategoryHierarchy>)parent.ChildCategoryHierarchies).Add(hierarchy);
            }
            int childOrder = 0;
            foreach (XElement child in e.Elements("category"))
                AddCategory(catalog, child, category, childOrder++);
        }

        /// <summary>
        /// Sets what every kind of product has: id, catalog, categories, attribute values and, for a reference
        /// product, its SKU and its price in the currency with the country's taxes.
        /// </summary>
        private void AddProduct(BaseProduct product, XElement e, ExtendedCatalog catalog, string productTypeCode, int currencyId, XElement tax)
        {
            string key = (string)e.Attribute("sku") ?? (string)e.Attribute("code");
            product.ProductId = SampleData.Id("product", key);
            product.IsOnline = (bool?)e.Attribute("online") ?? true;
            product.CatalogId = catalog.CatalogId;
            product.Catalog = catalog;
            ((List<BaseProduct>)catalog.Products).Add(product);
            Products.Add(product);

            product.ProductCategories = e.Elements("in").Select(i =>
            {
                var category = _categories[catalog.Code + "/" + (string)i.Attribute("category")];
                var categoryProduct = new CategoryProduct { CategoryId = category.CategoryId, Category = category, ProductId = product.ProductId, Product = product, Order = (int)i.Attribute("order") };
                ((List<CategoryProduct>)category.CategoryProducts).Add(categoryProduct);
                CategoryProducts.Add(categoryProduct);
                return categoryProduct;
            }).ToList();

            product.AttributeValues = e.Elements("value").Select(v =>
            {
                var attribute = Attributes.Single(a => a.ProductTypeCode == (product.ProductTypeCode ?? productTypeCode) && a.Code == (string)v.Attribute("attribute"));
                var value = new AttributeValue
                {
                    AttributeValueId = SampleData.Id("attributeValue", key + "/" + attribute.Code),
                    ProductId = product.ProductId,
                    Product = product,
                    AttributeId = attribute.AttributeId,
                    Attribute = attribute,
                    StringValue = Text(v, "string"),
                    ListCode = (string)v.Attribute("list"),
                    ListValue = Text(v, "text"),
                    BooleanValue = (bool?)v.Attribute("boolean"),
                    IntValue = (int?)v.Attribute("int"),
                    DecimalValue = (decimal?)v.Attribute("decimal"),
                    DateTimeValue = v.Attribute("date") == null ? (DateTimeOffset?)null : DateTimeOffset.Parse((string)v.Attribute("date"), CultureInfo.InvariantCulture),
                    Files = ((string)v.Attribute("files") ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(f => (File)_files[f]).ToList()
                };
                AttributeValues.Add(value);
                return value;
            }).ToList();

            var reference = product as ReferenceProduct;
            if (reference != null)
            {
                _references.Add(key, reference);
                reference.SKU = key;
                reference.BundlingItems = new List<BundleItem>();
                reference.Prices = e.Elements("price").Where(p => (int)p.Attribute("currency") == currencyId).Select(p => NewPrice(reference, p, tax)).ToList();
                reference.PriceWithLowerQuantity = reference.Prices.OrderBy(p => p.Quantity).FirstOrDefault();
                reference.PriceIdWithLowerQuantity = reference.PriceWithLowerQuantity == null ? (Guid?)null : reference.PriceWithLowerQuantity.PriceId;
                Prices.AddRange(reference.Prices);
            }
        }

        /// <summary>
        /// A price: the sale price (before taxes) less its discount, with the country's tax rate on both. For
        /// example 59.00 less 10.00 at 8% gives 49.00, and 52.92 with taxes.
        /// </summary>
        private static Price NewPrice(ReferenceProduct product, XElement e, XElement tax)
        {
            decimal rate = tax == null ? 0m : (decimal)tax.Attribute("rate");
            decimal salePrice = (decimal)e.Attribute("value");
            decimal discount = (decimal?)e.Attribute("discount") ?? 0m;
            var price = new Price
            {
                PriceId = SampleData.Id("price", product.SKU + "/" + (int)e.Attribute("currency")),
                ProductId = product.ProductId,
                Product = product,
                CurrencyId = (int)e.Attribute("currency"),
                Quantity = 1,
                SalePrice = salePrice,
                Discount = discount,
                DiscountIncludingTaxes = Round(discount * (1 + rate)),
                Taxes = Round(salePrice * rate),
                TaxesConsideringDiscount = Round((salePrice - discount) * rate),
                SalePriceIncludingDiscount = salePrice - discount,
                SalePriceIncludingTaxes = salePrice + Round(salePrice * rate),
                SalePriceIncludingDiscountAndTaxes = salePrice - discount + Round((salePrice - discount) * rate),
                CutPrice = discount == 0m ? (decimal?)null : salePrice,
                CutPriceIncludingTaxes = discount == 0m ? (decimal?)null : salePrice + Round(salePrice * rate),
                DiscountDetails = new List<DiscountDetail>()
            };
            price.TaxDetails = tax == null ? new List<TaxDetail>() : new List<TaxDetail>
            {
                new TaxDetail { TaxDetailId = SampleData.Id("taxDetail", price.PriceId + "/" + (string)tax.Attribute("country")), PriceId = price.PriceId, Price = price, Name = (string)tax.Attribute("name"), Rate = rate, Value = price.TaxesConsideringDiscount }
            };
            return price;
        }

        private static decimal Round(decimal value)
        {
            return Math.Round(value, 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// A metadata of the kind the element names, set on the object it describes.
        /// </summary>
        private Metadata AddMetadata(XElement e, string target)
        {
            Metadata metadata;
            switch ((string)e.Attribute("kind"))
            {
                case "Brand":
                    var brand = (ExtendedBrand)Brands.Single(b => b.Code == target);
                    metadata = new BrandMetadata { Brand_AssociationId = brand.BrandId, Brand_Association = brand };
                    ((List<BrandMetadata>)brand.Metadatas).Add((BrandMetadata)metadata);
                    break;
                case "Catalog":
                    var catalog = (ExtendedCatalog)Catalogs.Single(c => c.Code == target);
                    metadata = new CatalogMetadata { Catalog_AssociationId = catalog.CatalogId, Catalog_Association = catalog };
                    ((List<CatalogMetadata>)catalog.Metadatas).Add((CatalogMetadata)metadata);
                    break;
                case "CatalogCategory":
                    var category = _categories[target];
                    metadata = new CatalogCategoryMetadata { CatalogCategory_AssociationId = category.CategoryId, CatalogCategory_Association = category };
                    ((List<CatalogCategoryMetadata>)category.Metadatas).Add((CatalogCategoryMetadata)metadata);
                    break;
                default:
                    var product = (ExtendedStandardProduct)_references[target];
                    metadata = new StandardProductMetadata { StandardProducts = new List<ExtendedStandardProduct> { product } };
                    ((List<StandardProductMetadata>)product.Metadatas).Add((StandardProductMetadata)metadata);
                    break;
            }
            metadata.ContentItemId = SampleData.Id("content", (string)e.Attribute("code"));
            metadata.Code = (string)e.Attribute("code");
            metadata.Title = Text(e, "title");
            metadata.Description = Text(e, "description");
            metadata.Status = MetadataStatus.IsActive;
            return metadata;
        }
    }
}
