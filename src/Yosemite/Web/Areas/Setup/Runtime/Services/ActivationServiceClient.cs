/*
 * WCF client proxy for the activation service. Each constructor passes its endpoint name, address
 * or binding straight to ClientBase, and each operation forwards its arguments to the ClientBase
 * channel and returns the remote result unchanged.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime.Services
{
    public class ActivationServiceClient : ClientBase<IActivationService>, IActivationService
    {
        /// <summary>
        /// The parameterless form leaves ClientBase to pick the endpoint for this contract from
        /// configuration.
        /// </summary>
        public ActivationServiceClient()
        {
        }

        public ActivationServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
        }

        public ActivationServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public ActivationServiceClient(string endpointConfigurationName, EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public ActivationServiceClient(Binding binding, EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// CreateUser returns nothing, so failures reach the caller only as exceptions from the
        /// channel.
        /// </summary>
        public void CreateUser(string firstName, string lastName, string companyName, string email, string password, bool newsletter, string IP)
        {
            base.Channel.CreateUser(firstName, lastName, companyName, email, password, newsletter, IP);
        }

        public string AuthenticateUser(string email, string password)
        {
            return base.Channel.AuthenticateUser(email, password);
        }

        public bool ResetPassword(string email)
        {
            return base.Channel.ResetPassword(email);
        }
    }
}
