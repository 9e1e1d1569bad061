using System.CodeDom.Compiler;
using System.ServiceModel;
using System.Diagnostics;
using System;

namespace Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime.Services
{
    [DebuggerStepThrough()]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [MessageContract(WrapperName="GetSellerInformationResponse", WrapperNamespace="http://schemas.melreza.org/Services/1.0/DemoMaker/", IsWrapped=true)]
    public class GetSellerInformationResponse
    {
        [MessageBodyMember(Namespace="http://schemas.melreza.org/Services/1.0/DemoMaker/", Order=0)]
        public bool Exists;
        
        [MessageBodyMember(Namespace="http://schemas.melreza.org/Services/1.0/DemoMaker/", Order=1)]
        public Guid SellerId;
        
        [MessageBodyMember(Namespace="http://schemas.melreza.org/Services/1.0/DemoMaker/", Order=2)]
        public string Code;
        
        [MessageBodyMember(Namespace="http://schemas.melreza.org/Services/1.0/DemoMaker/", Order=3)]
        public GetSellerInformationResponseStoreInformation[] Stores;
        
        public GetSellerInformationResponse()
        {
        }
        
        public GetSellerInformationResponse(bool Exists, Guid SellerId, string Code, GetSellerInformationResponseStoreInformation[] Stores)
        {
            this.Exists = Exists;
            this.SellerId = SellerId;
            this.Code = Code;
            this.Stores = Stores;
        }
    }
}
