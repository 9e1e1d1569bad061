// Stands in for the store server's administration service, IAdministrationService: lists the sellers created so far.
using System.Linq;
using Melreza.WebStore.Services.Contract;

namespace StandInServices
{
    public class AdministrationService : IAdministrationService
    {
        public Melreza.WebStore.Services.Contract.Data.Administration.Seller[] GetSellers()
        {
            lock (Accounts.Lock)
            {
                return Accounts.Sellers.Select(s => new Melreza.WebStore.Services.Contract.Data.Administration.Seller { Code = s.Code }).ToArray();
            }
        }
    }
}
