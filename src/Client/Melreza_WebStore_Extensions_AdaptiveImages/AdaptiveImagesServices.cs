using System;
using System.Threading.Tasks;
using System.ServiceModel;

namespace Melreza.WebStore.Client.Melreza_WebStore_Extensions_AdaptiveImages {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContract(ConfigurationName="Melreza.WebStore.Client.Melreza_WebStore_Extensions_AdaptiveImages.AdaptiveImagesServices")]
    public interface AdaptiveImagesServices {
        
        [OperationContract(Action="http://tempuri.org/AdaptiveImagesServices/GetConfiguration", ReplyAction="http://tempuri.org/AdaptiveImagesServices/GetConfigurationResponse")]
        Configuration GetConfiguration();
        
        [OperationContract(Action="http://tempuri.org/AdaptiveImagesServices/GetConfiguration", ReplyAction="http://tempuri.org/AdaptiveImagesServices/GetConfigurationResponse")]
        Task<Configuration> GetConfigurationAsync();
    }
}
