/*
 * Carries a user's profile data for display: email, gender, names and an optional birth date.
 */
using Melreza.WebStore.Yosemite.Web.Runtime.Profile;
using System;

namespace Melreza.WebStore.Yosemite.Web.Models.Account
{
    public class UserProfileViewModel
    {
        public string Email { get; set; }
        /// <summary>
        /// Typed as the Gender enum from the profile runtime, whereas the registration form binds a
        /// nullable byte GenderId.
        /// </summary>
        public Gender Gender { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public DateTimeOffset? BirthDate { get; set; }
    }
}
