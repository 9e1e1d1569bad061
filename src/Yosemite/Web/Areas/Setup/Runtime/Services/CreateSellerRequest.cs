using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel;

namespace Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime.Services
{
    [DebuggerStepThrough()]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName="CreateSellerRequest", WrapperNamespace="http://schemas.melreza.org/Services/1.0/DemoMaker/", IsWrapped=true)]
    public class CreateSellerRequest
    {
        [MessageBodyMember(Namespace="http://schemas.melreza.org/Services/1.0/DemoMaker/", Order=0)]
        public string UserToken;
        
        [MessageBodyMember(Namespace="http://schemas.melreza.org/Services/1.0/DemoMaker/", Order=1)]
        public string Code;
        
        public CreateSellerRequest()
        {
        }
        
        public CreateSellerRequest(string UserToken, string Code)
        {
            this.UserToken = UserToken;
            this.Code = Code;
        }
    }
}
