/* Stands in for the store server client library's profile provider (Melreza.WebStore.Client.Web.Profile.WebStoreProfileProvider):
   keeps the profile values of each customer (names, and the values a profile deriving from WebStoreProfile adds) with the
   customer's account in Server/CustomerStore while the site runs. */
using System;
using System.Configuration;
using System.Web.Profile;
using Melreza.WebStore.Client.Server;

namespace Melreza.WebStore.Client.Web.Profile
{
    public class WebStoreProfileProvider : ProfileProvider
    {
        public override string ApplicationName { get; set; }

        /// <summary>
        /// A value never saved for the user is the property's default.
        /// </summary>
        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            var values = new SettingsPropertyValueCollection();
            lock (CustomerStore.SyncRoot)
            {
                var customer = CustomerStore.Find((string)context["UserName"]);
                foreach (SettingsProperty property in collection)
                {
                    var value = new SettingsPropertyValue(property);
                    object stored;
                    if (customer != null && customer.ProfileValues.TryGetValue(property.Name, out stored))
                    {
                        value.PropertyValue = stored;
                        value.IsDirty = false;
                    }
                    values.Add(value);
                }
            }
            return values;
        }

        /// <summary>
        /// Saves the changed values of a customer's profile; a user without an account has none to save.
        /// </summary>
        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            lock (CustomerStore.SyncRoot)
            {
                var customer = CustomerStore.Find((string)context["UserName"]);
                if (customer == null)
                {
                    return;
                }
                foreach (SettingsPropertyValue value in collection)
                {
                    if (value.IsDirty)
                    {
                        customer.ProfileValues[value.Name] = value.PropertyValue;
                    }
                }
            }
        }

        /// <summary>
        /// The profile management members throw NotSupportedException here. The ProfileProvider
        /// contract has them find, count or delete stored profiles, so any ProfileManager call that
        /// reaches this provider fails.
        /// </summary>
        public override int DeleteInactiveProfiles(ProfileAuthenticationOption authenticationOption, DateTime userInactiveSinceDate) { throw new NotSupportedException(); }
        public override int DeleteProfiles(ProfileInfoCollection profiles) { throw new NotSupportedException(); }
        public override int DeleteProfiles(string[] usernames) { throw new NotSupportedException(); }
        public override ProfileInfoCollection FindInactiveProfilesByUserName(ProfileAuthenticationOption authenticationOption, string usernameToMatch, DateTime userInactiveSinceDate, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override ProfileInfoCollection FindProfilesByUserName(ProfileAuthenticationOption authenticationOption, string usernameToMatch, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override ProfileInfoCollection GetAllInactiveProfiles(ProfileAuthenticationOption authenticationOption, DateTime userInactiveSinceDate, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override ProfileInfoCollection GetAllProfiles(ProfileAuthenticationOption authenticationOption, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override int GetNumberOfInactiveProfiles(ProfileAuthenticationOption authenticationOption, DateTime userInactiveSinceDate) { throw new NotSupportedException(); }
    }
}
