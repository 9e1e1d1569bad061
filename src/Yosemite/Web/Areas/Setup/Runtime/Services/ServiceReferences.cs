using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime.Services {
    [MessageContractAttribute(WrapperName="BeginCreateStoreRequest", WrapperNamespace="http://schemas.storefront.example/Services/1.0/DemoMaker/", IsWrapped=true)]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class BeginCreateStoreRequest {
        
        [MessageBodyMemberAttribute(Namespace="http://schemas.storefront.example/Services/1.0/DemoMaker/", Order=0)]
        public string UserToken;
        
        [MessageBodyMemberAttribute(Namespace="http://schemas.storefront.example/Services/1.0/DemoMaker/", Order=1)]
        public string Code;
        
        [MessageBodyMemberAttribute(Namespace="http://schemas.storefront.example/Services/1.0/DemoMaker/", Order=2)]
        public CreateStoreConfiguration Configuration;
        
        [MessageBodyMemberAttribute(Namespace="http://schemas.storefront.example/Services/1.0/DemoMaker/", Order=3)]
        public Dictionary<string, object> ConfigurationOptions;
        
        [MessageBodyMemberAttribute(Namespace="http://schemas.storefront.example/Services/1.0/DemoMaker/", Order=4)]
        public int CultureId;
        
        public BeginCreateStoreRequest() {
        }
        
        public BeginCreateStoreRequest(string UserToken, string Code, CreateStoreConfiguration Configuration, Dictionary<string, object> ConfigurationOptions, int cultureId) {
            this.UserToken = UserToken;
            this.Code = Code;
            this.Configuration = Configuration;
            this.ConfigurationOptions = ConfigurationOptions;
            this.CultureId = cultureId;
        }
    }
    [MessageContractAttribute(WrapperName="BeginCreateStoreResponse", WrapperNamespace="http://schemas.storefront.example/Services/1.0/DemoMaker/", IsWrapped=true)]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class BeginCreateStoreResponse {
        
        [MessageBodyMemberAttribute(Namespace="http://schemas.storefront.example/Services/1.0/DemoMaker/", Order=0)]
        public System.Guid StoreId;
        
        public BeginCreateStoreResponse() {
        }
        
        public BeginCreateStoreResponse(System.Guid StoreId) {
            this.StoreId = StoreId;
        }
    }

    [MessageContractAttribute(WrapperName="CreateStoreProgressRequest", WrapperNamespace="http://schemas.storefront.example/Services/1.0/DemoMaker/", IsWrapped=true)]
    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class CreateStoreProgressRequest {
        
        [MessageBodyMemberAttribute(Namespace="http://schemas.storefront.example/Services/1.0/DemoMaker/", Order=0)]
        public System.Guid StoreId;
        
        public CreateStoreProgressRequest() {
        }
        
        public CreateStoreProgressRequest(System.Guid StoreId) {
            this.StoreId = StoreId;
        }
    }
    [MessageContractAttribute(WrapperName="CreateStoreProgressResponse", WrapperNamespace="http://schemas.storefront.example/Services/1.0/DemoMaker/", IsWrapped=true)]
    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class CreateStoreProgressResponse {
        
        [MessageBodyMemberAttribute(Namespace="http://schemas.storefront.example/Services/1.0/DemoMaker/", Order=0)]
        public double Progress;
        
        [MessageBodyMemberAttribute(Namespace="http://schemas.storefront.example/Services/1.0/DemoMaker/", Order=1)]
        public bool Completed;
        
        [MessageBodyMemberAttribute(Namespace="http://schemas.storefront.example/Services/1.0/DemoMaker/", Order=2)]
        public string Operation;
        
        public CreateStoreProgressResponse() {
        }
        
        public CreateStoreProgressResponse(double progress, bool completed, string Operation) {
            this.Progress = progress;
            this.Completed = completed;
            this.Operation = Operation;
        }
    }

    [MessageContractAttribute(WrapperName="SendConfirmationMailRequest", WrapperNamespace="http://schemas.storefront.example/Services/1.0/DemoMaker/", IsWrapped=true)]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class SendConfirmationMailRequest {
        
        [MessageBodyMemberAttribute(Namespace="http://schemas.storefront.example/Services/1.0/DemoMaker/", Order=0)]
        public string UserToken;
        
        [MessageBodyMemberAttribute(Namespace="http://schemas.storefront.example/Services/1.0/DemoMaker/", Order=1)]
        public int CultureId;
        
        [MessageBodyMemberAttribute(Namespace="http://schemas.storefront.example/Services/1.0/DemoMaker/", Order=2)]
        public Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime.Services.SendConfirmationMailRequest.ConfirmationType Type;
        
        [MessageBodyMemberAttribute(Namespace="http://schemas.storefront.example/Services/1.0/DemoMaker/", Order=3)]
        public Dictionary<string, string> AdditionalData;
        
        public SendConfirmationMailRequest() {
            this.AdditionalData = new Dictionary<string, string>();
        }

        public SendConfirmationMailRequest(string userToken, int cultureId, Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime.Services.SendConfirmationMailRequest.ConfirmationType type, Dictionary<string, string> additionalData) {
            UserToken = userToken;
            CultureId = cultureId;
            Type = type;
            AdditionalData = additionalData;
        }
        
        [DataContractAttribute(Namespace="http://schemas.storefront.example/Services/1.0/DemoMaker/", Name="SendConfirmationMailRequest.ConfirmationType")]
        public enum ConfirmationType {
            [EnumMemberAttribute()]
            UsingMelrezaManagedBackOffice = 0,
            [EnumMemberAttribute()]
            UsingAzureVirtualMachineCustomBackOffice = 1,
        }
    }
    [MessageContractAttribute(WrapperName="SendConfirmationMailResponse", WrapperNamespace="http://schemas.storefront.example/Services/1.0/DemoMaker/", IsWrapped=true)]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [DebuggerStepThroughAttribute()]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class SendConfirmationMailResponse {
        
        public SendConfirmationMailResponse() {
        }
    }
    [MessageContractAttribute(WrapperName="CreateAdministratorRequest", WrapperNamespace="http://schemas.storefront.example/Services/1.0/DemoMaker/", IsWrapped=true)]
    public partial class CreateAdministratorRequest {
        
        public CreateAdministratorRequest() {
        }
        
        public CreateAdministratorRequest(string email, string password) {
            this.Email = email;
            this.Password = password;
        }

        [MessageBodyMemberAttribute(Namespace="http://schemas.storefront.example/Services/1.0/DemoMaker/", Order=0)]
        public string Email {
            get;
            set;
        }
        
        [MessageBodyMemberAttribute(Namespace="http://schemas.storefront.example/Services/1.0/DemoMaker/", Order=1)]
        public string Password {
            get;
            set;
        }
    }
    
    [MessageContractAttribute(WrapperName="CreateAdministratorResponse", WrapperNamespace="http://schemas.storefront.example/Services/1.0/DemoMaker/", IsWrapped=true)]
    public partial class CreateAdministratorResponse {
        
        public CreateAdministratorResponse() {
        }

    }
}
