/* Stands in for the store server client library's profile (Melreza.WebStore.Client.Web.Profile.WebStoreProfile): the
   names and addresses of a customer; its values go through the profile provider (WebStoreProfileProvider). */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Profile;
using Melreza.WebStore.Client.Server;
using Melreza.WebStore.Services.Contract.Data.Customer;

namespace Melreza.WebStore.Client.Web.Profile
{
    public class WebStoreProfile : ProfileBase
    {
        private List<Address> _addresses;

        public string FirstName
        {
            get { return (string)GetPropertyValue("FirstName"); }
            set { SetPropertyValue("FirstName", value); }
        }

        public string LastName
        {
            get { return (string)GetPropertyValue("LastName"); }
            set { SetPropertyValue("LastName", value); }
        }

        public string MiddleName
        {
            get { return (string)GetPropertyValue("MiddleName"); }
            set { SetPropertyValue("MiddleName", value); }
        }

        /// <summary>
        /// The customer's addresses: an address added or removed here is added to or removed from the customer's
        /// account when the profile is saved. Each carries the names of its country and region in the culture of the
        /// request's route, the shopper's (the store's default one when the route has none it knows).
        /// </summary>
        public IList<Address> Addresses
        {
            get
            {
                lock (CustomerStore.SyncRoot)
                {
                    var customer = CustomerStore.Find(UserName);
                    if (customer == null)
                    {
                        return new List<Address>();
                    }

                    var store = new StoreServiceClient();
                    var route = HttpContext.Current == null ? null : HttpContext.Current.Request.RequestContext.RouteData.Values["culture"] as string;
                    int cultureId = store.GetContext().AvailableCultures.Where(c => string.Equals(c.NetName, route, StringComparison.OrdinalIgnoreCase)).Select(c => c.LCID).FirstOrDefault();
                    if (_addresses == null)
                    {
                        _addresses = customer.Addresses.ToList();
                    }
                    foreach (var address in _addresses)
                    {
                        address.CountryName = StoreServiceClient.CountryName(store, address.CountryId, cultureId);
                        address.RegionName = StoreServiceClient.RegionName(store, address.CountryId, address.RegionId, cultureId);
                    }

                    return _addresses;
                }
            }
        }

        public override void Save()
        {
            lock (CustomerStore.SyncRoot)
            {
                var customer = CustomerStore.Find(UserName);
                if (customer != null && _addresses != null)
                {
                    customer.Addresses.Clear();
                    customer.Addresses.AddRange(_addresses);
                }
            }
            base.Save();
        }
    }
}
