/*
 * Reports whether the web store client section in the application configuration holds a non-empty
 * store id. The answer is computed once, on first read, and then cached.
 */
using System;
using System.Configuration;
using System.Reflection;
using Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime.Helpers;

namespace Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime.Helpers
{
    public class SetupConfigurationHelper
    {
        /// <summary>
        /// This is rebuilt by Reset, so a later read re-runs the check.
        /// </summary>
        private Lazy<bool> _isConfigured;
        private PropertyInfo _webStoreClientConfigurationStoreIdProperty;

        public bool IsConfigured
        {
            get { return _isConfigured.Value; }
        }

        private void Reset()
        {
            _isConfigured = new Lazy<bool>(CheckWebStoreClientConfiguration);
        }

        public SetupConfigurationHelper()
        {
            // The type is resolved by name at runtime. If it cannot be found, Type.GetType returns
            // null and this line throws during construction.
            _webStoreClientConfigurationStoreIdProperty = Type.GetType("Melreza.WebStore.Configuration.WebStoreClientConfiguration, Melreza.WebStore.Client").GetProperty("StoreId");
            Reset();
        }

        private object GetWebStoreClientConfiguration()
        {
            return ConfigurationManager.GetSection("melreza/webStoreClient");
        }

        private bool CheckWebStoreClientConfiguration()
        {
            object webStoreClientConfiguration = GetWebStoreClientConfiguration();
            // The result is false when the section is missing or its StoreId equals Guid.Empty.
            return webStoreClientConfiguration != null && (Guid)_webStoreClientConfigurationStoreIdProperty.GetValue(webStoreClientConfiguration) != Guid.Empty;
        }
    }
}
