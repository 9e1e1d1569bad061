/* Stand-in for the store server's service contracts (Melreza.WebStore.Services.Contract.*): the store-side data types
   the store service returns and takes. The basket, order and customer types are in OrderContracts.cs. */
using System;
using System.Collections.Generic;
namespace Melreza.WebStore.Services.Contract { [System.ServiceModel.ServiceContract] public interface IAdministrationService { [System.ServiceModel.OperationContract] Melreza.WebStore.Services.Contract.Data.Administration.Seller[] GetSellers(); } }
namespace Melreza.WebStore.Services.Contract.Data { }            // using target only
namespace Melreza.WebStore.Services.Contract.Data.Catalog { }    // using target only (SEOManager)
namespace Melreza.WebStore.Services.Contract.Exceptions { }      // using target only
namespace Melreza.WebStore.Services.Contract.Faults { public class TypeMissing { } }   // FaultException<TypeMissing> (CatalogManager.cs)
namespace Melreza.WebStore.Services.Contract.Data.Administration { public class Seller { public string Code { get; set; } } }
namespace Melreza.WebStore.Services.Contract.Parameters.Store
{
    /// <summary>Where the shopper is: the store answers stock and prices for it.</summary>
    public class Location
    {
        public string ZipCode { get; set; }
        public Guid? RegionId { get; set; }
        public int CountryId { get; set; }
    }
}
namespace Melreza.WebStore.Services.Contract.Data.Store
{
    /// <summary>The store as seen in one culture: what it sells in, and in which combinations.</summary>
    public class StoreContext
    {
        public IEnumerable<DataStoreConfiguration> Configurations { get; internal set; }
        public IEnumerable<Country> AvailableCountries { get; internal set; }
        public IEnumerable<Culture> AvailableCultures { get; internal set; }
        public IEnumerable<Melreza.WebStore.Client.Currency> AvailableCurrencies { get; internal set; }
    }

    /// <summary>A country, culture and currency the store sells in together.</summary>
    public class DataStoreConfiguration
    {
        public Country Country { get; set; }
        public Culture Culture { get; set; }
        public Melreza.WebStore.Client.Currency Currency { get; set; }
    }

    public class Culture
    {
        public int LCID { get; internal set; }
        public string Name { get; internal set; }
        public string NetName { get; internal set; }
        public bool IsDefault { get; internal set; }
    }

    public class Country
    {
        public int CountryId { get; internal set; }
        public string Name { get; internal set; }
        public string ISO2Code { get; internal set; }
        public string ISO3Code { get; internal set; }
        public int? CurrencyId { get; internal set; }
        public int? CultureId { get; internal set; }
        public bool IsDefault { get; internal set; }
    }

    public class Region
    {
        public Guid RegionId { get; internal set; }
        public string Code { get; internal set; }
        public string Name { get; internal set; }
    }

    /// <summary>A product's stock: Quantity is null when the stock is unlimited.</summary>
    public class Stock
    {
        public Guid ProductId { get; internal set; }
        public bool Available { get; internal set; }
        public int? Quantity { get; internal set; }
        public bool Unlimited { get; internal set; }
    }
}
