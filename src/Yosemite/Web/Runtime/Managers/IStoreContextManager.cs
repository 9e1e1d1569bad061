using System.Collections.Generic;
using Melreza.WebStore.Services.Contract.Data.Store;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers
{
    /// <summary>
    /// Store context manager interface
    /// </summary>
    public interface IStoreContextManager
    {
        /// <summary>
        /// Gets the default context as defined per the default data store configuration
        /// </summary>
        /// <returns>The default <see cref="StoreContext" /></returns>
        StoreContext DefaultStoreContext { get; }

        /// <summary>
        /// Gets the data store configurations
        /// </summary>
        IEnumerable<DataStoreConfiguration> DataStoreConfigurations { get; }

        /// <summary>
        /// Gets the default data store configuration
        /// </summary>
        /// <param name="cultureId">The culture identifier to get the configuration for</param>
        /// <returns>A <see cref="DataStoreConfiguration" /> object</returns>
        DataStoreConfiguration GetDefaultConfiguration(int? cultureId);

        /// <summary>
        /// Gets all supported store context regions for a given country
        /// </summary>
        /// <param name="countryId">Unique identifier of the country to get supported regions for</param>
        /// <param name="cultureId">Unique identifier of the culture to get supported regions for</param>
        /// <returns>A collection of supported regions</returns>
        IEnumerable<Region> GetRegions(int countryId, int cultureId);

        /// <summary>
        /// Gets a context for a given culture
        /// </summary>
        /// <param name="cultureId">Culture unique identifier to get the context for</param>
        /// <returns>A <see cref="StoreContext" />object</returns>
        StoreContext GetContext(int cultureId);
    }
}
