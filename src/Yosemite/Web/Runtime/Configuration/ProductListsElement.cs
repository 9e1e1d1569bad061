using System.Configuration;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Configuration
{
    public class ProductListsElement : ConfigurationElement
    {
        private const string AllowedPageSizesPropertyName = "allowedPageSizes";

        /// <summary>
        /// Required, so the allowedPageSizes element must be present even when allowAll is left at
        /// its default.
        /// </summary>
        [ConfigurationProperty(AllowedPageSizesPropertyName, IsRequired = true)]
        [ConfigurationCollection(typeof(PageSizeElement), AddItemName = "size", ClearItemsName = "clear", RemoveItemName = "remove")]
        public AllowedPageSizesCollection AllowedPageSizes
        {
            get { return (AllowedPageSizesCollection)this[AllowedPageSizesPropertyName]; }
            set { this[AllowedPageSizesPropertyName] = value; }
        }
    }
}
