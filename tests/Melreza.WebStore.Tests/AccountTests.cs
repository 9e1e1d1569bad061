/*
 * Exercises membership and profiles end to end through the static Membership API. Customers are
 * created, signed in, updated and deleted, their profile fields and addresses are saved, and their
 * passwords are locked out, reset and changed. Every change is checked by reading the customer
 * back through SignedIn. SignedIn builds a UserContextManager over a fresh HTTP context whose
 * principal carries the user name, so a value passes only if it was stored, not merely set on the
 * object in hand.
 */
using System;
using System.Linq;
using System.Security.Principal;
using System.Web.Security;
using Melreza.WebStore.Client.Web.Security;
using Melreza.WebStore.Services.Contract.Data.Customer;
using Melreza.WebStore.Yosemite.Web.Runtime.Managers;
using Melreza.WebStore.Yosemite.Web.Runtime.Profile;
using Xunit;

namespace Melreza.WebStore.Tests
{
    public class AccountTests
    {
        public AccountTests()
        {
            TestConfig.Accounts();
        }

        [Fact]
        public void ACustomerIsCreatedSignsInAndIsUpdated()
        {
            // The cast to YosemiteProfile reaches fields such as GenderId. Save stores them before
            // they are read back through a new sign-in.
            var profile = (YosemiteProfile)Create("ann@example.com").Profile;
            profile.FirstName = "Ann";
            profile.GenderId = 2;
            profile.Save();

            // ValidateUser takes a user name, here found from the email. Create makes the two
            // equal, so the lookup is checked as well.
            Assert.True(Membership.ValidateUser(Membership.GetUserNameByEmail("ann@example.com"), "secret1"));
            var user = SignedIn("ann@example.com").User;
            Assert.Equal("Ann", user.Profile.FirstName);
            Assert.Equal(2, ((YosemiteProfile)user.Profile).GenderId);

            // Membership.UpdateUser writes the profile and email changes together.
            user.Profile.LastName = "Lee";
            user.Email = "ann.lee@example.com";
            Membership.UpdateUser(user);
            // The sign-in after UpdateUser still uses the old user name, so changing the email
            // leaves the user name as it was.
            user = SignedIn("ann@example.com").User;
            Assert.Equal("Lee", user.Profile.LastName);
            Assert.Equal("ann.lee@example.com", user.Email);
        }

        [Fact]
        public void ANewProfileHasNoGenderNorBirthDateAndKeepsItsAddressesOnceSaved()
        {
            var profile = (YosemiteProfile)Create("bob@example.com").Profile;
            // A new profile starts with GenderId 0 and a null birth date.
            Assert.Equal(0, profile.GenderId);
            Assert.Null(profile.BirthDate);

            profile.Addresses.Add(new Address { AddressId = Guid.NewGuid(), Line1 = "1 Main St" });
            // An address that was added but not yet saved is not seen by another sign-in.
            Assert.Empty(SignedIn("bob@example.com").User.Profile.Addresses);
            profile.Save();
            var user = SignedIn("bob@example.com").User;
            Assert.Equal("1 Main St", user.Profile.Addresses.Single().Line1);
            // Removing an address and calling Membership.UpdateUser stores the profile, just as
            // Save does.
            user.Profile.Addresses.Remove(user.Profile.Addresses.Single());
            Membership.UpdateUser(user);
            Assert.Empty(SignedIn("bob@example.com").User.Profile.Addresses);
        }

        [Fact]
        public void FiveWrongPasswordsInARowLockTheAccountOut()
        {
            // Four wrong passwords leave the account open and the right password still works. Five
            // more wrong ones then lock it, after which even the right password is refused.
            Create("carl@example.com");
            for (var i = 0; i < 4; i++)
                Assert.False(Membership.ValidateUser("carl@example.com", "wrong"));
            Assert.True(Membership.ValidateUser("carl@example.com", "secret1"));
            Assert.False(Membership.GetUser("carl@example.com").IsLockedOut);

            for (var i = 0; i < 5; i++)
                Membership.ValidateUser("carl@example.com", "wrong");
            Assert.True(Membership.GetUser("carl@example.com").IsLockedOut);
            Assert.False(Membership.ValidateUser("carl@example.com", "secret1"));
        }

        [Fact]
        public void AForgottenPasswordIsResetOnlyWithTheRightAnswerThenChanged()
        {
            var user = Create("dan@example.com");
            // A wrong answer to the security question gives no new password: the result is null or
            // empty.
            Assert.True(string.IsNullOrEmpty(user.ResetPassword("Max")));

            // The answer is accepted with spaces around it and in a different case from the one it
            // was set in, because the temporary password it returns works below.
            var temporary = user.ResetPassword(" rex ");
            // After the reset, the old password no longer allows a password change.
            Assert.False(user.ChangePassword("secret1", "secret2"));
            Assert.True(((WebStoreMembershipUser)Membership.GetUser(user.ProviderUserKey)).ChangePassword(temporary, "secret2"));
            Assert.True(Membership.ValidateUser("dan@example.com", "secret2"));
        }

        [Fact]
        public void AnEmailTakenByAnotherCustomerIsRefusedAndADeletedCustomerIsGone()
        {
            Create("eve@example.com");
            MembershipCreateStatus status;
            // Emails are compared ignoring case. The email in upper case is refused as a duplicate
            // even under a different user name.
            Membership.CreateUser("eve2", "secret1", "EVE@example.com", "Pet?", "Rex", true, out status);
            Assert.Equal(MembershipCreateStatus.DuplicateEmail, status);

            // Deleting by user name also removes the email lookup, which then gives null.
            Assert.True(Membership.DeleteUser("eve@example.com"));
            Assert.Null(Membership.GetUserNameByEmail("eve@example.com"));
        }

        /// <summary>
        /// Creates the customer with the email as user name, the shared test password and a
        /// security question, and fails the test unless creation succeeds.
        /// </summary>
        private static WebStoreMembershipUser Create(string email)
        {
            MembershipCreateStatus status;
            var user = (WebStoreMembershipUser)Membership.CreateUser(email, "secret1", email, "Pet?", "Rex", true, out status);
            Assert.Equal(MembershipCreateStatus.Success, status);
            return user;
        }

        /// <summary>
        /// Builds the user context of a request signed in as this user. Every dependency except the
        /// HTTP context is null, so the tests reach the user only through that context.
        /// </summary>
        private static UserContextManager SignedIn(string username)
        {
            var context = TestHttp.NewContext();
            context.User = new GenericPrincipal(new GenericIdentity(username), new string[0]);
            return new UserContextManager(null, null, null, null, null, null, context, null);
        }
    }
}
