using System;
using System.Collections.Generic;

namespace Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime.Services
{
    /// <summary>
    /// The setup wizard's choices (seller, store, theme, configuration and its options), kept in the session until
    /// the store is configured.
    /// </summary>
    [Serializable]
    public class ConfigurationOption
    {
        public ConfigurationOption()
        {
            Options = new Dictionary<string, object>();
        }

        public string SellerCode { get; set; }
        public bool SellerExists { get; set; }
        public Guid? StoreId { get; set; }
        public string StoreCode { get; set; }
        public string Theme { get; set; }
        public StoreConfiguration Configuration { get; set; }
        public Dictionary<string, object> Options { get; private set; }
    }
}
