using System;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Cache
{
    /// <summary>
    /// Cache manager interface
    /// </summary>
    public interface ICacheManager
    {
        /// <summary>
        /// Gets an object in the cache or adds it if it doesn't exists
        /// </summary>
        /// <typeparam name="T">Object's type</typeparam>
        /// <param name="dependencies">Dependent properties of the caller</param>
        /// <param name="create">Creation method</param>
        /// <param name="keys">Caching keys configuration</param>
        /// <returns>Cached object</returns>
        T GetOrAdd<T>(Dependency dependencies, Func<T> create, params Key[] keys);

        /// <summary>
        /// Gets an object in the cache or adds it if it doesn't exists
        /// </summary>
        /// <typeparam name="T">Object's type</typeparam>
        /// <param name="dependencies">Dependent properties of the caller</param>
        /// <param name="create">Creation method</param>
        /// <param name="keys">Caching keys configuration</param>
        /// <returns>Cached object</returns>
        T GetOrAdd<T>(Dependency dependencies, Func<T> create, params string[] keys);

        /// <summary>
        /// Gets an object in the cache or adds it if it doesn't exists
        /// </summary>
        /// <typeparam name="T">Object's type</typeparam>
        /// <param name="create">Creation method</param>
        /// <param name="keys">Caching keys configuration</param>
        /// <remarks>This method is a convenience method to get or add objects with no dependency</remarks>
        /// <returns>Cached object</returns>
        T GetOrAdd<T>(Func<T> create, params Key[] keys);

        /// <summary>
        /// Gets an object in the cache or adds it if it doesn't exists
        /// </summary>
        /// <typeparam name="T">Object's type</typeparam>
        /// <param name="create">Creation method</param>
        /// <param name="keys">Caching keys configuration</param>
        /// <remarks>This method is a convenience method to get or add objects with no dependency</remarks>
        /// <returns>Cached object</returns>
        T GetOrAdd<T>(Func<T> create, params string[] keys);

        /// <summary>
        /// Sets the specified value.
        /// </summary>
        /// <param name="dependencies">Dependent properties of the caller</param>
        /// <param name="value">Value to set in cache</param>
        /// <param name="keys">Key builers</param>
        void Set(Dependency dependencies, object value, params Key[] keys);
        
        /// <summary>
        /// Sets the specified value.
        /// </summary>
        /// <param name="dependencies">Dependent properties of the caller</param>
        /// <param name="value">Value to set in cache</param>
        /// <param name="keys">Keys</param>
        void Set(Dependency dependencies, object value, params string[] keys);

        /// <summary>
        /// Sets the specified value.
        /// </summary>
        /// <param name="value">Value to set in cache</param>
        /// <param name="keys">Key builders</param>
        void Set(object value, params Key[] keys);

        /// <summary>
        /// Sets the specified value.
        /// </summary>
        /// <param name="value">Value to set in cache</param>
        /// <param name="keys">Keys</param>
        void Set(object value, params string[] keys);

        /// <summary>
        /// Resets the underlying cache object
        /// </summary>
        void Reset();
    }
}
