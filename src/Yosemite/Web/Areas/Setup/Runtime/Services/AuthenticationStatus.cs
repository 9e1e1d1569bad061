/*
 * Data-contract enum: its names and numbers (Success 0, InvalidCredentials 1) and the contract
 * name and namespace must match the service's for the fault detail to deserialize.
 */
namespace Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime.Services
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Fault detail of the activation service's AuthenticateUser.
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
