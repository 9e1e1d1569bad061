/*
 * Search settings: a page size that defaults to 10 and a maximum summary element count that
 * defaults to 5, both optional.
 */
using System.Configuration;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Configuration
{
    public class SearchElement : ConfigurationElement
    {
        private const string PageSizePropertyName = "pageSize";
        private const string MaxSummaryElementCountPropertyName = "maxSummaryElementCount";

        /// <summary>
        /// 10 when the attribute is absent.
        /// </summary>
        [ConfigurationProperty(PageSizePropertyName, DefaultValue = 10, IsRequired = false)]
        public int PageSize
        {
            get
            {
                return (int)this[PageSizePropertyName];
            }
            set
            {
                this[PageSizePropertyName] = value;
            }
        }

        /// <summary>
        /// 5 when the attribute is absent.
        /// </summary>
        [ConfigurationProperty(MaxSummaryElementCountPropertyName, DefaultValue = 5, IsRequired = false)]
        public int MaxSummaryElementCount
        {
            get
            {
                return (int)this[MaxSummaryElementCountPropertyName];
            }
            set
            {
                this[MaxSummaryElementCountPropertyName] = value;
            }
        }
    }
}
