// Part of the stand-in services (see Program.cs): the accounts, sign-in tokens, sellers and stores the activation,
// demo builder and administration services are told of, kept in memory while the program runs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

namespace StandInServices
{
    public class Account
    {
        public string FirstName;
        public string LastName;
        public string CompanyName;
        public string Email;
        public string Password;
        public bool Newsletter;
        public Seller Seller;
    }

    public class Seller
    {
        public Guid SellerId;
        public string Code;
        public List<Store> Stores = new List<Store>();
    }

    public class Store
    {
        public Guid StoreId;
        public string Code;
        public string[] Operations;
        public DateTime Started;
    }

    public static class Accounts
    {
        public static readonly object Lock = new object();
        public static readonly Dictionary<string, Account> ByEmail = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
        public static readonly Dictionary<string, Account> ByToken = new Dictionary<string, Account>();
        public static readonly List<Seller> Sellers = new List<Seller>();
        public static readonly Dictionary<Guid, Store> Stores = new Dictionary<Guid, Store>();
        public static readonly Dictionary<string, string> Administrators = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The account signed in with the token; a fault for a token never given.
        /// </summary>
        public static Account Get(string userToken)
        {
            Account account;
            if (userToken == null || !ByToken.TryGetValue(userToken, out account))
            {
                throw new FaultException("Unknown user token.");
            }

            return account;
        }
    }
}
