// Stands in for the maker's demo builder service, IDemoBuilderService: the seller of a signed-in account, creation of
// sellers and of stores (a store is built in steps of StepSeconds, reported by CreateStoreProgress until complete), the
// confirmation mail (printed where the service would send it) and the store administrator.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime.Services;

namespace StandInServices
{
    public class DemoBuilderService : IDemoBuilderService
    {
        private const double StepSeconds = 0.5;

        public GetSellerInformationResponse GetSellerInformation(GetSellerInformationRequest request)
        {
            lock (Accounts.Lock)
            {
                Seller seller = Accounts.Get(request.UserToken).Seller;
                if (seller == null)
                {
                    return new GetSellerInformationResponse(false, Guid.Empty, null, new GetSellerInformationResponseStoreInformation[0]);
                }

                var stores = seller.Stores.Select(s => new GetSellerInformationResponseStoreInformation { Code = s.Code, StoreId = s.StoreId }).ToArray();
                return new GetSellerInformationResponse(true, seller.SellerId, seller.Code, stores);
            }
        }

        public CreateSellerResponse CreateSeller(CreateSellerRequest request)
        {
            lock (Accounts.Lock)
            {
                Account account = Accounts.Get(request.UserToken);
                if (Accounts.Sellers.Any(s => string.Equals(s.Code, request.Code, StringComparison.OrdinalIgnoreCase)))
                {
                    throw new FaultException("The seller code " + request.Code + " is already used.");
                }

                account.Seller = new Seller { SellerId = Guid.NewGuid(), Code = request.Code };
                Accounts.Sellers.Add(account.Seller);
                return new CreateSellerResponse(account.Seller.SellerId);
            }
        }

        public BeginCreateStoreResponse BeginCreateStore(BeginCreateStoreRequest request)
        {
            lock (Accounts.Lock)
            {
                Seller seller = Accounts.Get(request.UserToken).Seller;
                if (seller == null)
                {
                    throw new FaultException("The account has no seller.");
                }

                var operations = new List<string> { "Creating the store" };
                if (request.Configuration != CreateStoreConfiguration.Blank)
                {
                    operations.Add("Creating the catalog");
                }
                if (request.Configuration == CreateStoreConfiguration.PreConfigured)
                {
                    operations.Add("Importing the sample catalog");
                    object includeOrders;
                    if (request.ConfigurationOptions != null && request.ConfigurationOptions.TryGetValue("IncludeOrders", out includeOrders) && (bool)includeOrders)
                    {
                        operations.Add("Importing sample customers and orders");
                    }
                }

                var store = new Store { StoreId = Guid.NewGuid(), Code = request.Code, Operations = operations.ToArray(), Started = DateTime.UtcNow };
                seller.Stores.Add(store);
                Accounts.Stores[store.StoreId] = store;
                return new BeginCreateStoreResponse(store.StoreId);
            }
        }

        /// <summary>
        /// Progress from 0 to 100 with the operation under way, from the time elapsed since the store's creation began.
        /// </summary>
        public CreateStoreProgressResponse CreateStoreProgress(CreateStoreProgressRequest request)
        {
            Store store;
            lock (Accounts.Lock)
            {
                if (!Accounts.Stores.TryGetValue(request.StoreId, out store))
                {
                    throw new FaultException("Unknown store " + request.StoreId + ".");
                }
            }

            double steps = (DateTime.UtcNow - store.Started).TotalSeconds / StepSeconds;
            bool completed = steps >= store.Operations.Length;
            string operation = store.Operations[Math.Min((int)steps, store.Operations.Length - 1)];
            return new CreateStoreProgressResponse(completed ? 100 : 100 * steps / store.Operations.Length, completed, operation);
        }

        public SendConfirmationMailResponse SendConfirmationMail(SendConfirmationMailRequest request)
        {
            lock (Accounts.Lock)
            {
                Account account = Accounts.Get(request.UserToken);
                Console.WriteLine("Confirmation mail ({0}) to {1}: {2}", request.Type, account.Email,
                    string.Join(", ", (request.AdditionalData ?? new Dictionary<string, string>()).Select(d => d.Key + " = " + d.Value)));
                return new SendConfirmationMailResponse();
            }
        }

        public CreateAdministratorResponse CreateAdministrator(CreateAdministratorRequest request)
        {
            lock (Accounts.Lock)
            {
                Accounts.Administrators[request.Email] = request.Password;
                return new CreateAdministratorResponse();
            }
        }

        public Task<GetSellerInformationResponse> GetSellerInformationAsync(GetSellerInformationRequest request)
        {
            return Task.FromResult(GetSellerInformation(request));
        }

        public Task<CreateSellerResponse> CreateSellerAsync(CreateSellerRequest request)
        {
            return Task.FromResult(CreateSeller(request));
        }

        public Task<BeginCreateStoreResponse> BeginCreateStoreAsync(BeginCreateStoreRequest request)
        {
            return Task.FromResult(BeginCreateStore(request));
        }

        public Task<CreateStoreProgressResponse> CreateStoreProgressAsync(CreateStoreProgressRequest request)
        {
            return Task.FromResult(CreateStoreProgress(request));
        }

        public Task<SendConfirmationMailResponse> SendConfirmationMailAsync(SendConfirmationMailRequest request)
        {
            return Task.FromResult(SendConfirmationMail(request));
        }

        public Task<CreateAdministratorResponse> CreateAdministratorAsync(CreateAdministratorRequest request)
        {
            return Task.FromResult(CreateAdministrator(request));
        }
    }
}
