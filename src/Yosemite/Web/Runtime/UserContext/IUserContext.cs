using System;

namespace Melreza.WebStore.Yosemite.Web.Runtime.UserContext
{
    /// <summary>
    /// User context interface
    /// </summary>
    public interface IUserContext
    {
        /// <summary>
        /// Gets a value from the user context session storage
        /// </summary>
        /// <typeparam name="TValue">Value type</typeparam>
        /// <param name="key">Value key</param>
        /// <returns>The requested value in the user context current session if it exists</returns>
        TValue Get<TValue>(string key);

        /// <summary>
        /// Gets a value from the user context session storage and provides a value to the value provider if it doesn't exists
        /// </summary>
        /// <typeparam name="TValue">Value type</typeparam>
        /// <param name="key">Value key</param>
        /// <param name="valueProvider">Value provider</param>
        /// <returns>The requested value</returns>
        TValue Get<TValue>(string key, Func<TValue> valueProvider);

        /// <summary>
        /// Sets a value in user context session storage, overriding any existing value if necessary
        /// </summary>
        /// <typeparam name="TValue">Value type</typeparam>
        /// <param name="key">Value key</param>
        /// <param name="value">Value to store</param>
        void Set<TValue>(string key, TValue value);
    }
}
