namespace Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime.Services
{
    using System.Runtime.Serialization;


    /// <summary>
    /// Fault detail of IActivationService.AuthenticateUser telling why a user was not signed in.
    /// </summary>
    [DataContractAttribute(Name="AuthenticationStatus", Namespace="http://schemas.datacontract.org/2004/07/Melreza.WebStore.Runtime.Licensing")]
    public enum AuthenticationStatus : int
    {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Success = 0,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidCredentials = 1,
    }
}
