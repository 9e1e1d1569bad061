/* SKELETON - to be replaced by the working replacement. */
// === Group 2: Melreza.WebStore.Services.Contract.* — compile-verified surface ===
using System;
using System.Collections.Generic;
namespace Melreza.WebStore.Services.Contract { [System.ServiceModel.ServiceContract] public interface IAdministrationService { [System.ServiceModel.OperationContract] Melreza.WebStore.Services.Contract.Data.Administration.Seller[] GetSellers(); } }
namespace Melreza.WebStore.Services.Contract.Data { }            // using target only
namespace Melreza.WebStore.Services.Contract.Data.Catalog { }    // using target only (SEOManager)
namespace Melreza.WebStore.Services.Contract.Exceptions { }      // using target only
namespace Melreza.WebStore.Services.Contract.Faults { public class TypeMissing { } }   // FaultException<TypeMissing> (CatalogManager.cs)
namespace Melreza.WebStore.Services.Contract.Data.Administration { public class Seller { public string Code { get; set; } } }
namespace Melreza.WebStore.Services.Contract.Parameters.Store { public class Location { public string ZipCode { get; set; } public Guid? RegionId { get; set; } public int CountryId { get; set; } } }
namespace Melreza.WebStore.Services.Contract.Data.Store
{
    public class StoreContext
    {
        public IEnumerable<DataStoreConfiguration> Configurations { get; set; }   // set via reflection by ConfigurableStoreContextManager
        public IEnumerable<Country> AvailableCountries { get; set; }
        public IEnumerable<Culture> AvailableCultures { get; set; }
        public IEnumerable<Melreza.WebStore.Client.Currency> AvailableCurrencies { get; set; }
    }
    public class DataStoreConfiguration { public Country Country { get; set; } public Culture Culture { get; set; } public Melreza.WebStore.Client.Currency Currency { get; set; } }
    public class Culture { public int LCID { get; set; } public string Name { get; set; } public string NetName { get; set; } public bool IsDefault { get; set; } }
    public class Country { public int CountryId { get; set; } public string Name { get; set; } public string ISO2Code { get; set; } public string ISO3Code { get; set; } public int? CurrencyId { get; set; } public int? CultureId { get; set; } public bool IsDefault { get; set; } }
    public class Region { public Guid RegionId { get; set; } public string Code { get; set; } public string Name { get; set; } }
    public class Stock { public Guid ProductId { get; set; } public bool Available { get; set; } public int? Quantity { get; set; } public bool Unlimited { get; set; } }
}
