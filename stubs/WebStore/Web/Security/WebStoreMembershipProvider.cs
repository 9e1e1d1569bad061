/* Stands in for the store server client library's membership provider (Melreza.WebStore.Client.Web.Security.WebStoreMembershipProvider):
   creates, validates, finds, updates and deletes the customer accounts kept in Server/CustomerStore while the site runs. */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Web.Security;
using Melreza.WebStore.Client.Server;

namespace Melreza.WebStore.Client.Web.Security
{
    public class WebStoreMembershipProvider : MembershipProvider
    {
        public override string ApplicationName { get; set; }
        public override bool EnablePasswordReset { get { return true; } }
        public override bool EnablePasswordRetrieval { get { return false; } }
        public override int MaxInvalidPasswordAttempts { get { return 5; } }
        public override int MinRequiredNonAlphanumericCharacters { get { return 0; } }
        public override int MinRequiredPasswordLength { get { return 1; } }
        /// <summary>
        /// ValidateUser never reads this window, so failed attempts count toward the lockout
        /// however far apart they come. The MembershipProvider contract counts only the failures
        /// made within PasswordAttemptWindow minutes.
        /// </summary>
        public override int PasswordAttemptWindow { get { return 10; } }
        public override MembershipPasswordFormat PasswordFormat { get { return MembershipPasswordFormat.Hashed; } }
        public override string PasswordStrengthRegularExpression { get { return string.Empty; } }
        public override bool RequiresQuestionAndAnswer { get { return true; } }
        public override bool RequiresUniqueEmail { get { return true; } }

        public override MembershipUser CreateUser(string username, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved, object providerUserKey, out MembershipCreateStatus status)
        {
            lock (CustomerStore.SyncRoot)
            {
                if (string.IsNullOrEmpty(username))
                    status = MembershipCreateStatus.InvalidUserName;
                else if (string.IsNullOrEmpty(password))
                    status = MembershipCreateStatus.InvalidPassword;
                else if (string.IsNullOrEmpty(email))
                    status = MembershipCreateStatus.InvalidEmail;
                else if (string.IsNullOrEmpty(passwordQuestion))
                    status = MembershipCreateStatus.InvalidQuestion;
                else if (string.IsNullOrEmpty(passwordAnswer))
                    status = MembershipCreateStatus.InvalidAnswer;
                else if (CustomerStore.Find(username) != null)
                    status = MembershipCreateStatus.DuplicateUserName;
                else if (CustomerStore.FindByEmail(email) != null)
                    status = MembershipCreateStatus.DuplicateEmail;
                else
                    status = MembershipCreateStatus.Success;
                if (status != MembershipCreateStatus.Success)
                {
                    return null;
                }

                var customer = new Customer { UserName = username, Email = email, PasswordQuestion = passwordQuestion, IsApproved = isApproved };
                customer.PasswordHash = Hash(customer, password);
                customer.PasswordAnswerHash = Hash(customer, passwordAnswer.Trim().ToLowerInvariant());
                CustomerStore.Customers.Add(customer);
                return ToUser(customer);
            }
        }

        /// <summary>
        /// A wrong password counts as a failed attempt; after <see cref="MaxInvalidPasswordAttempts"/> of them in a
        /// row the account is locked out.
        /// </summary>
        public override bool ValidateUser(string username, string password)
        {
            lock (CustomerStore.SyncRoot)
            {
                var customer = CustomerStore.Find(username);
                if (customer == null || !customer.IsApproved || customer.IsLockedOut)
                {
                    return false;
                }
                if (customer.PasswordHash != Hash(customer, password))
                {
                    if (++customer.FailedPasswordAttempts >= MaxInvalidPasswordAttempts)
                    {
                        customer.IsLockedOut = true;
                        customer.LastLockoutDate = DateTime.Now;
                    }
                    return false;
                }
                customer.FailedPasswordAttempts = 0;
                customer.LastLoginDate = customer.LastActivityDate = DateTime.Now;
                return true;
            }
        }

        public override MembershipUser GetUser(string username, bool userIsOnline)
        {
            lock (CustomerStore.SyncRoot)
            {
                return ToUser(CustomerStore.Find(username), userIsOnline);
            }
        }

        public override MembershipUser GetUser(object providerUserKey, bool userIsOnline)
        {
            lock (CustomerStore.SyncRoot)
            {
                return providerUserKey is Guid ? ToUser(CustomerStore.FindByKey((Guid)providerUserKey), userIsOnline) : null;
            }
        }

        public override string GetUserNameByEmail(string email)
        {
            lock (CustomerStore.SyncRoot)
            {
                var customer = CustomerStore.FindByEmail(email);
                return customer == null ? null : customer.UserName;
            }
        }

        /// <summary>
        /// Saves the e-mail, comment and approval of the user, and the changes made to its profile.
        /// </summary>
        public override void UpdateUser(MembershipUser user)
        {
            lock (CustomerStore.SyncRoot)
            {
                var customer = CustomerStore.Find(user.UserName);
                if (customer == null)
                {
                    throw new ArgumentException("No user " + user.UserName, "user");
                }
                customer.Email = user.Email;
                customer.Comment = user.Comment;
                customer.IsApproved = user.IsApproved;
            }

            var webStoreUser = user as WebStoreMembershipUser;
            if (webStoreUser != null)
            {
                webStoreUser.Profile.Save();
            }
        }

        public override bool DeleteUser(string username, bool deleteAllRelatedData)
        {
            lock (CustomerStore.SyncRoot)
            {
                return CustomerStore.Customers.RemoveAll(c => string.Equals(c.UserName, username, StringComparison.OrdinalIgnoreCase)) > 0;
            }
        }

        public override bool ChangePassword(string username, string oldPassword, string newPassword)
        {
            // No ValidatingPassword event is raised for the new password here, nor in CreateUser
            // or ResetPassword. The MembershipProvider contract has providers call
            // OnValidatingPassword before they accept a password.
            if (string.IsNullOrEmpty(newPassword) || !ValidateUser(username, oldPassword))
            {
                return false;
            }
            lock (CustomerStore.SyncRoot)
            {
                var customer = CustomerStore.Find(username);
                customer.PasswordHash = Hash(customer, newPassword);
                customer.LastPasswordChangedDate = DateTime.Now;
                return true;
            }
        }

        public override bool ChangePasswordQuestionAndAnswer(string username, string password, string newPasswordQuestion, string newPasswordAnswer)
        {
            if (string.IsNullOrEmpty(newPasswordQuestion) || string.IsNullOrEmpty(newPasswordAnswer) || !ValidateUser(username, password))
            {
                return false;
            }
            lock (CustomerStore.SyncRoot)
            {
                var customer = CustomerStore.Find(username);
                customer.PasswordQuestion = newPasswordQuestion;
                customer.PasswordAnswerHash = Hash(customer, newPasswordAnswer.Trim().ToLowerInvariant());
                return true;
            }
        }

        /// <summary>
        /// Gives the user a new generated password if the answer to its password question is right (the case and the
        /// spaces around it do not count), else null.
        /// </summary>
        public override string ResetPassword(string username, string answer)
        {
            lock (CustomerStore.SyncRoot)
            {
                var customer = CustomerStore.Find(username);
                // A wrong answer returns null here and does not count toward
                // MaxInvalidPasswordAttempts. The MembershipProvider contract throws
                // MembershipPasswordException for it and counts it like a wrong password.
                if (customer == null || customer.IsLockedOut || customer.PasswordAnswerHash != Hash(customer, (answer ?? string.Empty).Trim().ToLowerInvariant()))
                {
                    return null;
                }
                var password = Membership.GeneratePassword(10, 2);
                customer.PasswordHash = Hash(customer, password);
                customer.LastPasswordChangedDate = DateTime.Now;
                return password;
            }
        }

        public override MembershipUserCollection FindUsersByEmail(string emailToMatch, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override MembershipUserCollection FindUsersByName(string usernameToMatch, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override MembershipUserCollection GetAllUsers(int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override int GetNumberOfUsersOnline() { throw new NotSupportedException(); }
        public override string GetPassword(string username, string answer) { throw new NotSupportedException(); }
        /// <summary>
        /// UnlockUser throws here, while the MembershipProvider contract has it clear the lockout.
        /// An account that ValidateUser locks out therefore stays locked until the process ends,
        /// and ResetPassword refuses it.
        /// </summary>
        public override bool UnlockUser(string userName) { throw new NotSupportedException(); }

        private static string Hash(Customer customer, string secret)
        {
            using (var sha = SHA256.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(customer.Key + secret)));
            }
        }

        private WebStoreMembershipUser ToUser(Customer customer, bool userIsOnline = false)
        {
            if (customer == null)
            {
                return null;
            }
            if (userIsOnline)
            {
                customer.LastActivityDate = DateTime.Now;
            }
            return new WebStoreMembershipUser(Name, customer.UserName, customer.Key, customer.Email, customer.PasswordQuestion, customer.Comment, customer.IsApproved, customer.IsLockedOut,
                customer.CreationDate, customer.LastLoginDate, customer.LastActivityDate, customer.LastPasswordChangedDate, customer.LastLockoutDate);
        }
    }
}
