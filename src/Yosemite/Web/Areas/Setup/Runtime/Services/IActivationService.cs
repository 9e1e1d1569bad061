/*
 * Declares the client-side WCF contract for account activation: creating a user, checking
 * credentials and requesting a password reset.
 */
using System;
using System.ServiceModel;

namespace Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime.Services
{
    /// <summary>
    /// ConfigurationName has to match the contract name used by the client endpoint in
    /// configuration.
    /// </summary>
    [ServiceContract(ConfigurationName = "ActivationService.IActivationService")]
    public interface IActivationService
    {
        /// <summary>
        /// A failed creation comes back as a SOAP fault whose detail is the MembershipCreateStatus
        /// enum from this namespace, so callers catch FaultException&lt;MembershipCreateStatus&gt;
        /// rather than read a return value.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/IActivationService/CreateUser", ReplyAction = "http://tempuri.org/IActivationService/CreateUserResponse")]
        [FaultContract(typeof(MembershipCreateStatus), Action = "http://tempuri.org/IActivationService/CreateUserMembershipCreateStatusFault", Name = "MembershipCreateStatus", Namespace = "http://schemas.datacontract.org/2004/07/System.Web.Security")]
        void CreateUser(string firstName, string lastName, string companyName, string email, string password,
                        bool newsletter, string IP);

        /// <summary>
        /// A rejected login arrives as a fault carrying an AuthenticationStatus detail; on success
        /// the call returns a string.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/IActivationService/AuthenticateUser", ReplyAction = "http://tempuri.org/IActivationService/AuthenticateUserResponse")]
        [FaultContract(typeof(AuthenticationStatus), Action = "http://tempuri.org/IActivationService/AuthenticateUserAuthenticationStatusFault", Name = "AuthenticationStatus", Namespace = "http://schemas.datacontract.org/2004/07/Melreza.WebStore.Runtime.Licensing")]
        string AuthenticateUser(string email, string password);

        [OperationContract(Action = "http://tempuri.org/IActivationService/ResetPassword", ReplyAction = "http://tempuri.org/IActivationService/ResetPasswordResponse")]
        bool ResetPassword(string email);
    }
}
