/* Stands in for the store server client library's profile (Melreza.WebStore.Client.Web.Profile.WebStoreProfile): the
   names and addresses of a customer; its values go through the profile provider (WebStoreProfileProvider). */
using System.Collections.Generic;
using System.Web.Profile;
using Melreza.WebStore.Client.Server;
using Melreza.WebStore.Services.Contract.Data.Customer;

namespace Melreza.WebStore.Client.Web.Profile
{
    public class WebStoreProfile : ProfileBase
    {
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
        /// The customer's addresses as the store keeps them: an address added or removed here is added to or removed
        /// from the customer's account at once.
        /// </summary>
        public IList<Address> Addresses
        {
            get
            {
                lock (CustomerStore.SyncRoot)
                {
                    var customer = CustomerStore.Find(UserName);
                    return customer == null ? new List<Address>() : customer.Addresses;
                }
            }
        }
    }
}
