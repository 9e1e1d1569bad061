/* SKELETON - to be replaced by the working replacement. */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Melreza.WebStore.Services.Contract.Data.Store;
using Location = Melreza.WebStore.Services.Contract.Parameters.Store.Location;

namespace Melreza.WebStore.Client
{
    public interface IStoreServiceClient
    {
        StoreContext GetContext(int? cultureId = null);
        IEnumerable<Melreza.WebStore.Services.Contract.Data.Store.Region> GetRegions(int countryId, int cultureId);
        IEnumerable<Melreza.WebStore.Services.Contract.Data.Store.Country> GetAllCountries(int cultureId);
        IEnumerable<Stock> GetInventory(IEnumerable<Guid> productIds, Location location);
        void SendMail(System.Net.Mail.MailAddress to, string templateCode, object model, int cultureId);
    }
}
