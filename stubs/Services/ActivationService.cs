// Stands in for the maker's activation (sign-in) service, IActivationService: creates accounts, signs them in to a
// token, and resets the password of a known e-mail (the new password is printed where the service would mail it).
using System;
using System.ServiceModel;
using Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime.Services;

namespace StandInServices
{
    public class ActivationService : IActivationService
    {
        public void CreateUser(string firstName, string lastName, string companyName, string email, string password, bool newsletter, string IP)
        {
            lock (Accounts.Lock)
            {
                if (Accounts.ByEmail.ContainsKey(email))
                {
                    throw new FaultException<MembershipCreateStatus>(MembershipCreateStatus.DuplicateEmail);
                }

                Accounts.ByEmail[email] = new Account { FirstName = firstName, LastName = lastName, CompanyName = companyName, Email = email, Password = password, Newsletter = newsletter };
            }
        }

        /// <summary>
        /// A new token for the account, or null when the e-mail or the password is wrong.
        /// </summary>
        public string AuthenticateUser(string email, string password)
        {
            lock (Accounts.Lock)
            {
                Account account;
                if (!Accounts.ByEmail.TryGetValue(email, out account) || account.Password != password)
                {
                    return null;
                }

                string token = Guid.NewGuid().ToString("N");
                Accounts.ByToken[token] = account;
                return token;
            }
        }

        public bool ResetPassword(string email)
        {
            lock (Accounts.Lock)
            {
                Account account;
                if (!Accounts.ByEmail.TryGetValue(email, out account))
                {
                    return false;
                }

                account.Password = Guid.NewGuid().ToString("N").Substring(0, 8);
                Console.WriteLine("Password of {0} reset to {1}", email, account.Password);
                return true;
            }
        }
    }
}
