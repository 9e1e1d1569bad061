/* Stand-in for the store server's client library: its configuration section melreza/webStoreClient, whose storeId
   and servicesPath attributes the setup wizard writes. */
using System;
using System.Configuration;

namespace Melreza.WebStore.Configuration
{
    public class WebStoreClientConfiguration : ConfigurationSection
    {
        [ConfigurationProperty("storeId", DefaultValue = "00000000-0000-0000-0000-000000000000")]
        public Guid StoreId
        {
            get { return (Guid)this["storeId"]; }
            set { this["storeId"] = value; }
        }

        [ConfigurationProperty("servicesPath")]
        public string ServicesPath
        {
            get { return (string)this["servicesPath"]; }
            set { this["servicesPath"] = value; }
        }
    }
}
