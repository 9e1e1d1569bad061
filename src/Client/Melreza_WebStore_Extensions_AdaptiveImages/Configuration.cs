using System.Runtime.Serialization;

namespace Melreza.WebStore.Client.Melreza_WebStore_Extensions_AdaptiveImages {
    /// <summary>
    /// The adaptive-images configuration: the widths, in pixels, of the resized copies kept of each image.
    /// </summary>
    [DataContract(Name="Configuration", Namespace="http://schemas.datacontract.org/2004/07/Melreza.WebStore.Extensions.AdaptiveImages")]
    public class Configuration {
        
        [DataMember]
        public int[] Widths { get; set; }
    }
}
