using System.CodeDom.Compiler;
using System.ServiceModel;
using System.Diagnostics;

namespace Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime.Services
{
    [DebuggerStepThrough()]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [MessageContract(WrapperName="GetSellerInformationRequest", WrapperNamespace="http://schemas.melreza.org/Services/1.0/DemoMaker/", IsWrapped=true)]
    public class GetSellerInformationRequest
    {
        [MessageBodyMember(Namespace="http://schemas.melreza.org/Services/1.0/DemoMaker/", Order=0)]
        public string UserToken;
        
        public GetSellerInformationRequest()
        {
        }
        
        public GetSellerInformationRequest(string UserToken)
        {
            this.UserToken = UserToken;
        }
    }
}
