using Melreza.WebStore.Client.Web.Profile;
using System;
using System.Web.Profile;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Profile
{
    /// <summary>
    /// Manage the profile of the current user of the store.
    /// </summary>
    public class YosemiteProfile : WebStoreProfile
    {
        /// <summary>
        /// GenderId property name constant.
        /// </summary>
        private const string GenderIdPropertyName = "GenderId";

        /// <summary>
        /// BirthDate property name constant.
        /// </summary>
        private const string BirthDatePropertyName = "BirthDate";

        /// <summary>
        /// Identifier of the gender of the user.
        /// </summary>
        [SettingsAllowAnonymous(false)]
        public byte GenderId
        {
            // The cast throws if the stored value is null or not a boxed byte, so the profile
            // setting must default to a byte.
            get { return (byte)this.GetPropertyValue(GenderIdPropertyName); }
            set { this.SetPropertyValue(GenderIdPropertyName, value); }
        }

        /// <summary>
        /// The birth date of the user.
        /// </summary>
        [SettingsAllowAnonymous(false)]
        public DateTimeOffset? BirthDate
        {
            // Nullable cast, so a missing birth date comes back as null instead of throwing.
            get { return (DateTimeOffset?)this.GetPropertyValue(BirthDatePropertyName); }
            set { this.SetPropertyValue(BirthDatePropertyName, value); }
        }
    }
}
