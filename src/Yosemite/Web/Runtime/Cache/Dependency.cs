using System;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Cache
{
    /// <summary>
    /// Cache dependency enumeration
    /// </summary>
    [Flags]
    public enum Dependency
    {
        /// <summary>
        /// No dependency
        /// </summary>
        None = 0,

        /// <summary>
        /// Culture dependent cache key
        /// </summary>
        Culture = 1 << 1,

        /// <summary>
        /// Currency dependent cache key
        /// </summary>
        Currency = 1 << 2,

        /// <summary>
        /// Location dependent cache key
        /// </summary>
        Location = 1 << 3
    }
}
