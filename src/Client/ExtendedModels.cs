/*
 * Plain data classes for store entities and their metadata, with private fields behind virtual
 * properties and no logic. Metadata holds the shared content and audit fields. Each subclass adds
 * either a Guid key with the matching object, or a collection of related items. Nothing here keeps
 * a key and its object in step: setting one leaves the other untouched.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Melreza.WebStore.Client
{
    #region Segment
    /// <summary>
    /// Extension du type Segment
    /// </summary>
    public partial class ExtendedSegment : Segment
    {
        #region Constructors
        /// <summary>
        /// Only forwards to the Segment constructor; the class body declares no members of its own.
        /// </summary>
        public ExtendedSegment() : base() { }
        #endregion Constructors
    }
    #endregion Segment

    #region Warehouse
     /// <summary>
    /// Extension du type Warehouse
    /// </summary>
    public partial class ExtendedWarehouse : Warehouse
    {
        #region Fields
        /// <summary>
        /// Starts as null and is never filled here, so readers must handle null until a caller
        /// assigns a list; unlike the view models' list properties, there is no empty default.
        /// </summary>
        private IEnumerable<WarehouseMetadata> _metadatas;
        #endregion Fields

        #region Constructors
        public ExtendedWarehouse() : base() { }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// The setter stores the reference it is given, so later changes to a mutable list passed
        /// in show through this property, and a deferred LINQ query assigned here reruns on each
        /// enumeration.
        /// </summary>
        public virtual IEnumerable<WarehouseMetadata> Metadatas { get { return _metadatas; } set { _metadatas = value; } }
        #endregion Properties
    }
    #endregion Warehouse

    #region Metadata
    public partial class Metadata
    {
        #region Fields
        /// <summary>
        /// Fields inherited by every metadata subclass in this file. None is validated or set
        /// automatically, so a new instance holds Guid.Empty, null strings, a status of 0 and
        /// DateTime.MinValue dates until assigned.
        /// </summary>
        private Guid _contentItemId;
        private string _title;
        private string _description;
        private string _code;
        private byte _status;
        private DateTime _creationDate;
        private DateTime _lastModificationDate;
        private string _creatorUserName;
        private string _lastModificatorUserName;
        #endregion Fields

        #region Constructors
        public Metadata()
            : base()
        {

        }
        #endregion Constructors

        #region Properties
        public virtual Guid ContentItemId { get { return _contentItemId; } set { _contentItemId = value; } }
        public virtual string Title { get { return _title; } set { _title = value; } }
        public virtual string Description { get { return _description; } set { _description = value; } }
        public virtual string Code { get { return _code; } set { _code = value; } }
        /// <summary>
        /// Status is a raw byte, so any value from 0 to 255 can be stored; no range or set of
        /// allowed values is enforced here.
        /// </summary>
        public virtual byte Status { get { return _status; } set { _status = value; } }
        /// <summary>
        /// Both dates are plain DateTime values with no time zone handling, so their Kind is
        /// whatever the assigning code sets.
        /// </summary>
        public virtual DateTime CreationDate { get { return _creationDate; } set { _creationDate = value; } }
        public virtual DateTime LastModificationDate { get { return _lastModificationDate; } set { _lastModificationDate = value; } }
        public virtual string CreatorUserName { get { return _creatorUserName; } set { _creatorUserName = value; } }
        public virtual string LastModificatorUserName { get { return _lastModificatorUserName; } set { _lastModificatorUserName = value; } }

        #endregion Properties
    }
    #endregion Metadata

    #region CatalogCategoryMetadata
    public partial class CatalogCategoryMetadata : Metadata
    {
        #region Fields
        /// <summary>
        /// The Guid key and the object reference are separate fields: assigning
        /// CatalogCategory_Association does not update CatalogCategory_AssociationId, so code that
        /// changes one must set the other itself. The same holds for the catalog, supplier, brand,
        /// carrier and warehouse metadata below.
        /// </summary>
        private Guid _catalogCategory_AssociationId;
        private ExtendedCategory _catalogCategory_Association;
        #endregion Fields

        #region Constructors
        /// <summary>
        /// The parameterless constructor lets callers build an instance with an object initializer
        /// and fill the key and the object separately.
        /// </summary>
        public CatalogCategoryMetadata() : base() { }
        #endregion Constructors

        #region Properties
        public virtual Guid CatalogCategory_AssociationId { get { return _catalogCategory_AssociationId; } set { _catalogCategory_AssociationId = value; } }
        public virtual ExtendedCategory CatalogCategory_Association { get { return _catalogCategory_Association; } set { _catalogCategory_Association = value; } }
        #endregion Properties
    }
    #endregion CatalogCategoryMetadata

    #region CatalogMetadata
    public partial class CatalogMetadata : Metadata
    {
        #region Fields
        private Guid _catalog_AssociationId;
        private ExtendedCatalog _catalog_Association;
        #endregion Fields

        #region Constructors
        public CatalogMetadata() : base() { }
        #endregion Constructors

        #region Properties
        public virtual Guid Catalog_AssociationId { get { return _catalog_AssociationId; } set { _catalog_AssociationId = value; } }
        public virtual ExtendedCatalog Catalog_Association { get { return _catalog_Association; } set { _catalog_Association = value; } }
        #endregion Properties
    }
    #endregion CatalogMetadata

    #region SupplierMetadata
    public partial class SupplierMetadata : Metadata
    {
        #region Fields
        private Guid _supplier_AssociationId;
        private ExtendedSupplier _supplier_Association;
        #endregion Fields

        #region Constructors
        public SupplierMetadata() : base() { }
        #endregion Constructors

        #region Properties
        public virtual Guid Supplier_AssociationId { get { return _supplier_AssociationId; } set { _supplier_AssociationId = value; } }
        public virtual ExtendedSupplier Supplier_Association { get { return _supplier_Association; } set { _supplier_Association = value; } }
        #endregion Properties
    }
    #endregion SupplierMetadata

    #region BundleMetadata
    public partial class BundleMetadata : Metadata
    {
        #region Fields
        /// <summary>
        /// Holds a collection rather than a single key and object, so one bundle metadata can
        /// relate to many bundle products. It is null until assigned, as are the standard, variable
        /// and variant product lists below.
        /// </summary>
        private IEnumerable<ExtendedBundleProduct> _bundles;
        #endregion Fields

        #region Constructors
        public BundleMetadata() : base() { }
        #endregion Constructors

        #region Properties
        public virtual IEnumerable<ExtendedBundleProduct> Bundles { get { return _bundles; } set { _bundles = value; } }
        #endregion Properties
    }
    #endregion BundleMetadata

    #region StandardProductMetadata
    public partial class StandardProductMetadata : Metadata
    {
        #region Fields
        private IEnumerable<ExtendedStandardProduct> _standardProducts;
        #endregion Fields

        #region Constructors
        public StandardProductMetadata() : base() { }
        #endregion Constructors

        #region Properties
        public virtual IEnumerable<ExtendedStandardProduct> StandardProducts { get { return _standardProducts; } set { _standardProducts = value; } }
        #endregion Properties
    }
    #endregion StandardProductMetadata

    #region VariableProductMetadata
    public partial class VariableProductMetadata : Metadata
    {
        #region Fields
        private IEnumerable<ExtendedVariableProduct> _variableProducts;
        #endregion Fields

        #region Constructors
        public VariableProductMetadata() : base() { }
        #endregion Constructors

        #region Properties
        public virtual IEnumerable<ExtendedVariableProduct> VariableProducts { get { return _variableProducts; } set { _variableProducts = value; } }
        #endregion Properties
    }
    #endregion VariableProductMetadata

    #region VariantMetadata
    public partial class VariantMetadata : Metadata
    {
        #region Fields
        /// <summary>
        /// Variants holds ExtendedVariantProduct items, while VariableProducts above holds
        /// ExtendedVariableProduct items. The two lists are independent, and nothing here links a
        /// variant to a variable product.
        /// </summary>
        private IEnumerable<ExtendedVariantProduct> _variants;
        #endregion Fields

        #region Constructors
        public VariantMetadata() : base() { }
        #endregion Constructors

        #region Properties
        public virtual IEnumerable<ExtendedVariantProduct> Variants { get { return _variants; } set { _variants = value; } }
        #endregion Properties
    }
    #endregion VariantMetadata

    #region BrandMetadata
    public partial class BrandMetadata : Metadata
    {
        #region Fields
        private Guid _brand_AssociationId;
        private ExtendedBrand _brand_Association;
        #endregion Fields

        #region Constructors
        public BrandMetadata() : base() { }
        #endregion Constructors

        #region Properties
        public virtual Guid Brand_AssociationId { get { return _brand_AssociationId; } set { _brand_AssociationId = value; } }
        public virtual ExtendedBrand Brand_Association { get { return _brand_Association; } set { _brand_Association = value; } }
        #endregion Properties
    }
    #endregion BrandMetadata

    #region CarrierMetadata
    public partial class CarrierMetadata : Metadata
    {
        #region Fields
        private Guid _carrier_AssociationId;
        private ExtendedCarrier _carrier_Association;
        #endregion Fields

        #region Constructors
        public CarrierMetadata() : base() { }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// Carrier_AssociationId defaults to Guid.Empty, so a metadata object with no carrier
        /// assigned looks the same as one pointing at an empty key.
        /// </summary>
        public virtual Guid Carrier_AssociationId { get { return _carrier_AssociationId; } set { _carrier_AssociationId = value; } }
        public virtual ExtendedCarrier Carrier_Association { get { return _carrier_Association; } set { _carrier_Association = value; } }
        #endregion Properties
    }
    #endregion CarrierMetadata

    #region WarehouseMetadata
    public partial class WarehouseMetadata : Metadata
    {
        #region Fields
        /// <summary>
        /// Together with ExtendedWarehouse.Metadatas this forms a two-way link between a warehouse
        /// and its metadata. Neither side updates the other, so a new pairing needs both
        /// assignments.
        /// </summary>
        private Guid _warehouse_AssociationId;
        private ExtendedWarehouse _warehouse_Association;
        #endregion Fields

        #region Constructors
        public WarehouseMetadata() : base() { }
        #endregion Constructors

        #region Properties
        public virtual Guid Warehouse_AssociationId { get { return _warehouse_AssociationId; } set { _warehouse_AssociationId = value; } }
        public virtual ExtendedWarehouse Warehouse_Association { get { return _warehouse_Association; } set { _warehouse_Association = value; } }
        #endregion Properties
    }
    #endregion WarehouseMetadata
}
