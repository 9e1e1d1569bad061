// Stands in for the store server's adaptive-images extension service, AdaptiveImagesServices: answers with the image
// widths of the AdaptiveImages-Widths appSetting.
using System;
using ConfigurationManager = System.Configuration.ConfigurationManager;
using System.Linq;
using System.Threading.Tasks;
using Melreza.WebStore.Client.Melreza_WebStore_Extensions_AdaptiveImages;

namespace StandInServices
{
    public class AdaptiveImagesService : AdaptiveImagesServices
    {
        public Configuration GetConfiguration()
        {
            string widths = ConfigurationManager.AppSettings["AdaptiveImages-Widths"] ?? string.Empty;
            return new Configuration { Widths = widths.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray() };
        }

        public Task<Configuration> GetConfigurationAsync()
        {
            return Task.FromResult(GetConfiguration());
        }
    }
}
