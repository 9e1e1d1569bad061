using System.Runtime.Caching;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Cache
{
    /// <summary>
    /// Object cache wrapper interface
    /// </summary>
    public interface IObjectCacheWrapper
    {
        /// <summary>
        /// Gets the underlying cache object
        /// </summary>
        ObjectCache Cache { get; }

        /// <summary>
        /// Resets the underlying cache object
        /// </summary>
        void Reset();
    }
}
