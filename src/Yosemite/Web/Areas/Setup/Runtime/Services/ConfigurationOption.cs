using System;
using System.Collections.Generic;

namespace Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime.Services
{
    /// <summary>
    /// The choices made in the setup wizard, kept in session until StoreConfigurator applies them.
    /// </summary>
    public class ConfigurationOption
    {
        public ConfigurationOption()
        {
            Options = new Dictionary<string, object>();
        }

        public bool SellerExists { get; set; }

        public string SellerCode { get; set; }

        /// <summary>
        /// An existing store to use; null when a new store named StoreCode is to be created.
        /// </summary>
        public Guid? StoreId { get; set; }

        public string StoreCode { get; set; }

        public string Theme { get; set; }

        public StoreConfiguration Configuration { get; set; }

        /// <summary>
        /// Passed on to the store creation as its configuration options.
        /// </summary>
        public Dictionary<string, object> Options { get; private set; }
    }
}
