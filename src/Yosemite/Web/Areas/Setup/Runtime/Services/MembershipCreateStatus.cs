/*
 * Declares the membership creation status as a data contract under the System.Web.Security
 * contract namespace; IActivationService.CreateUser names it as its fault detail type.
 */
namespace Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime.Services
{
    using System.Runtime.Serialization;


    /// <summary>
    /// Name and Namespace set the wire identity, and data contract enums travel by member name, so
    /// renaming a member breaks reading faults that carry the old name, while the explicit numbers
    /// fix the in-process values.
    /// </summary>
    [DataContractAttribute(Name="MembershipCreateStatus", Namespace="http://schemas.datacontract.org/2004/07/System.Web.Security")]
    public enum MembershipCreateStatus : int
    {
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Success = 0,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidUserName = 1,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidPassword = 2,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidQuestion = 3,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidAnswer = 4,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidEmail = 5,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DuplicateUserName = 6,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DuplicateEmail = 7,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        UserRejected = 8,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        InvalidProviderUserKey = 9,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DuplicateProviderUserKey = 10,
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ProviderError = 11,
    }
}
