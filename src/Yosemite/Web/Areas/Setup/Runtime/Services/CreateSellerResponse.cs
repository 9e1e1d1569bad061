using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel;

namespace Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime.Services
{
    [DebuggerStepThrough()]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [MessageContract(WrapperName="CreateSellerResponse", WrapperNamespace="http://schemas.melreza.org/Services/1.0/DemoMaker/", IsWrapped=true)]
    public class CreateSellerResponse
    {
        [MessageBodyMember(Namespace="http://schemas.melreza.org/Services/1.0/DemoMaker/", Order=0)]
        public Guid SellerId;
        
        public CreateSellerResponse()
        {
        }
        
        public CreateSellerResponse(Guid SellerId)
        {
            this.SellerId = SellerId;
        }
    }
}
