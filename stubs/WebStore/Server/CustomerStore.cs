/* Stands in for the store server's customer storage: accounts, profile values and addresses live in memory while the
   site runs. */
using System;
using System.Collections.Generic;
using System.Linq;
using Melreza.WebStore.Services.Contract.Data.Customer;

namespace Melreza.WebStore.Client.Server
{
    internal static class CustomerStore
    {
        public static readonly object SyncRoot = new object();

        public static readonly List<Customer> Customers = new List<Customer>();

        public static Customer Find(string username)
        {
            return Customers.FirstOrDefault(c => string.Equals(c.UserName, username, StringComparison.OrdinalIgnoreCase));
        }

        public static Customer FindByEmail(string email)
        {
            return Customers.FirstOrDefault(c => string.Equals(c.Email, email, StringComparison.OrdinalIgnoreCase));
        }

        public static Customer FindByKey(Guid key)
        {
            return Customers.FirstOrDefault(c => c.Key == key);
        }
    }

    internal class Customer
    {
        public Guid Key = Guid.NewGuid();
        public string UserName;
        public string Email;
        public string Comment;
        public string PasswordHash;
        public string PasswordQuestion;
        public string PasswordAnswerHash;
        public bool IsApproved;
        public bool IsLockedOut;
        public int FailedPasswordAttempts;
        public DateTime CreationDate = DateTime.Now;
        public DateTime LastLoginDate = DateTime.Now;
        public DateTime LastActivityDate = DateTime.Now;
        public DateTime LastPasswordChangedDate = DateTime.Now;
        public DateTime LastLockoutDate = DateTime.MinValue;
        public Dictionary<string, object> ProfileValues = new Dictionary<string, object>();
        public List<Address> Addresses = new List<Address>();
    }
}
