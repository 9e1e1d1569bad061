/* Stands in for the store server client library's membership user (Melreza.WebStore.Client.Web.Security.WebStoreMembershipUser):
   a customer account with its profile. */
using System;
using System.Web.Profile;
using System.Web.Security;
using Melreza.WebStore.Client.Web.Profile;

namespace Melreza.WebStore.Client.Web.Security
{
    public class WebStoreMembershipUser : MembershipUser
    {
        private WebStoreProfile _profile;

        public WebStoreMembershipUser(string providerName, string name, Guid providerUserKey, string email, string passwordQuestion, string comment, bool isApproved, bool isLockedOut,
            DateTime creationDate, DateTime lastLoginDate, DateTime lastActivityDate, DateTime lastPasswordChangedDate, DateTime lastLockoutDate)
            : base(providerName, name, providerUserKey, email, passwordQuestion, comment, isApproved, isLockedOut, creationDate, lastLoginDate, lastActivityDate, lastPasswordChangedDate, lastLockoutDate)
        {
        }

        /// <summary>
        /// The profile of the customer, of the type the site's profile section inherits from.
        /// </summary>
        public WebStoreProfile Profile
        {
            get { return _profile ?? (_profile = (WebStoreProfile)ProfileBase.Create(UserName, true)); }
        }
    }
}
