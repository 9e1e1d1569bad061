/* Stand-in for the store server's client library and the store service behind it (IStoreServiceClient): answers
   from the sample store in Data/Store.xml; SendMail sends nothing out but keeps the mails in memory. */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Mail;
using System.Xml.Linq;
using Melreza.WebStore.Client.Server;
using Melreza.WebStore.Services.Contract.Data.Store;
using Location = Melreza.WebStore.Services.Contract.Parameters.Store.Location;

namespace Melreza.WebStore.Client
{
    public interface IStoreServiceClient
    {
        StoreContext GetContext(int? cultureId = null);
        IEnumerable<Services.Contract.Data.Store.Region> GetRegions(int countryId, int cultureId);
        IEnumerable<Services.Contract.Data.Store.Country> GetAllCountries(int cultureId);
        IEnumerable<Stock> GetInventory(IEnumerable<Guid> productIds, Location location);
        void SendMail(MailAddress to, string templateCode, object model, int cultureId);
    }

    /// <summary>A mail the store was asked to send.</summary>
    public class SentMail
    {
        public MailAddress To { get; internal set; }
        public string TemplateCode { get; internal set; }
        public object Model { get; internal set; }
        public int CultureId { get; internal set; }
    }

    public class StoreServiceClient : IStoreServiceClient
    {
        private static readonly Lazy<XElement> Store = new Lazy<XElement>(() => SampleData.Load("Store.xml").Root);

        /// <summary>
        /// The mails asked for while the process runs, oldest first.
        /// </summary>
        public static readonly ConcurrentQueue<SentMail> SentMails = new ConcurrentQueue<SentMail>();

        /// <summary>
        /// The store in the given culture (the default one when null): its cultures, currencies and countries on sale,
        /// and every combination of them as a configuration.
        /// </summary>
        public StoreContext GetContext(int? cultureId = null)
        {
            int lcid = cultureId ?? DefaultCultureId;
            var cultures = Store.Value.Element("cultures").Elements("culture").Select(c => new Culture
            {
                LCID = (int)c.Attribute("lcid"),
                NetName = (string)c.Attribute("netName"),
                Name = Name(c, lcid),
                IsDefault = (bool?)c.Attribute("default") ?? false
            }).ToList();
            var currencies = Store.Value.Element("currencies").Elements("currency").Select(c => new Currency
            {
                CurrencyId = (int)c.Attribute("id"),
                Code = (string)c.Attribute("code"),
                Symbol = (string)c.Attribute("symbol"),
                IsDefault = (bool?)c.Attribute("default") ?? false
            }).ToList();
            var countries = Countries(lcid).Where(c => (bool?)c.Item1.Attribute("available") ?? true).Select(c => c.Item2).ToList();
            return new StoreContext
            {
                AvailableCultures = cultures,
                AvailableCurrencies = currencies,
                AvailableCountries = countries,
                Configurations = (from country in countries
                                  from culture in cultures
                                  from currency in currencies
                                  select new DataStoreConfiguration { Country = country, Culture = culture, Currency = currency }).ToList()
            };
        }

        public IEnumerable<Services.Contract.Data.Store.Region> GetRegions(int countryId, int cultureId)
        {
            return Countries(cultureId).Where(c => c.Item2.CountryId == countryId).SelectMany(c => c.Item1.Elements("region")).Select(r => new Services.Contract.Data.Store.Region
            {
                RegionId = SampleData.Id("region", (string)r.Attribute("code")),
                Code = (string)r.Attribute("code"),
                Name = Name(r, cultureId)
            }).ToList();
        }

        /// <summary>
        /// Every country the store knows, on sale or not.
        /// </summary>
        public IEnumerable<Services.Contract.Data.Store.Country> GetAllCountries(int cultureId)
        {
            return Countries(cultureId).Select(c => c.Item2).ToList();
        }

        /// <summary>
        /// The stock of those of the products that have a stock record; one warehouse serves every location.
        /// </summary>
        public IEnumerable<Stock> GetInventory(IEnumerable<Guid> productIds, Location location)
        {
            var stock = Store.Value.Element("stock").Elements("product").ToDictionary(p => SampleData.Id("product", (string)p.Attribute("sku")));
            return productIds.Distinct().Where(stock.ContainsKey).Select(id =>
            {
                bool unlimited = (bool?)stock[id].Attribute("unlimited") ?? false;
                int? quantity = unlimited ? null : (int?)stock[id].Attribute("quantity");
                return new Stock { ProductId = id, Unlimited = unlimited, Quantity = quantity, Available = unlimited || quantity > 0 };
            }).ToList();
        }

        /// <summary>
        /// The name of a country in the culture, as the addresses of orders and profiles carry it.
        /// </summary>
        internal static string CountryName(IStoreServiceClient store, int countryId, int cultureId)
        {
            return store.GetAllCountries(cultureId).Where(c => c.CountryId == countryId).Select(c => c.Name).FirstOrDefault();
        }

        /// <summary>
        /// The name of a region of the country in the culture; none without a region.
        /// </summary>
        internal static string RegionName(IStoreServiceClient store, int countryId, Guid? regionId, int cultureId)
        {
            return regionId == null ? null : store.GetRegions(countryId, cultureId).Where(r => r.RegionId == regionId).Select(r => r.Name).FirstOrDefault();
        }

        /// <summary>
        /// Sends nothing out: keeps the mail in <see cref="SentMails"/> and traces it.
        /// </summary>
        public void SendMail(MailAddress to, string templateCode, object model, int cultureId)
        {
            SentMails.Enqueue(new SentMail { To = to, TemplateCode = templateCode, Model = model, CultureId = cultureId });
            Trace.TraceInformation("Store mail '{0}' to {1} (culture {2}) kept, not sent", templateCode, to, cultureId);
        }

        private static int DefaultCultureId
        {
            get { return Store.Value.Element("cultures").Elements("culture").Where(c => (bool?)c.Attribute("default") ?? false).Select(c => (int)c.Attribute("lcid")).First(); }
        }

        /// <summary>
        /// The name of a record in the culture, or in the default culture when it has none in that one.
        /// </summary>
        private static string Name(XElement element, int cultureId)
        {
            var names = element.Elements("name").ToList();
            return (string)(names.FirstOrDefault(n => (int)n.Attribute("lcid") == cultureId) ?? names.FirstOrDefault(n => (int)n.Attribute("lcid") == DefaultCultureId));
        }

        private static IEnumerable<Tuple<XElement, Services.Contract.Data.Store.Country>> Countries(int cultureId)
        {
            return Store.Value.Element("countries").Elements("country").Select(c => Tuple.Create(c, new Services.Contract.Data.Store.Country
            {
                CountryId = (int)c.Attribute("id"),
                ISO2Code = (string)c.Attribute("iso2"),
                ISO3Code = (string)c.Attribute("iso3"),
                CultureId = (int?)c.Attribute("culture"),
                CurrencyId = (int?)c.Attribute("currency"),
                Name = Name(c, cultureId),
                IsDefault = (bool?)c.Attribute("default") ?? false
            }));
        }
    }
}
