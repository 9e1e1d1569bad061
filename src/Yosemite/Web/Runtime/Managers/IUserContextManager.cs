using System;
using Melreza.WebStore.Client;
using Melreza.WebStore.Client.Web.Security;
using Melreza.WebStore.Services.Contract.Data.Store;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers
{
    /// <summary>
    /// User context manager interface
    /// </summary>
    public interface IUserContextManager : ICatalogContext
    {
        /// <summary>
        /// Gets the username of the user currently browsing the web application or its anonymous username.
        /// </summary>
        string Username { get; }

        /// <summary>
        /// Indicates whether or not the current user is authenticated
        /// </summary>
        bool IsAuthenticated { get; }

        /// <summary>
        /// The anonymous username of the current user.
        /// </summary>
        string AnonymousUsername { get; }

        /// <summary>
        /// Gets the current overridden or authenticated user
        /// </summary>
        WebStoreMembershipUser User { get; }

        /// <summary>
        /// Gets the current catalog unique identifier
        /// </summary>
        Guid? CatalogId { get; }

        /// <summary>
        /// Gets the current culture unique identifier
        /// </summary>
        int CultureId { get; }

        /// <summary>
        /// Gets the current currency unique identifier
        /// </summary>
        int CurrencyId { get; }

        /// <summary>
        /// Gets a value indicating whether or not the current user is willing to see prices including taxes or not
        /// </summary>
        bool DisplayTax { get; }

        /// <summary>
        /// Gets the current culture store context
        /// </summary>
        StoreContext StoreContext { get; }

        /// <summary>
        /// Gets the application's current contextual location.
        /// </summary>
        UserContextManager.ContextualLocation Location { get; }

        /// <summary>
        /// Sets the current culture from its unique identifier
        /// </summary>
        /// <param name="cultureId">Culture unique identifier to set</param>
        void SetCulture(int cultureId);

        /// <summary>
        /// Sets the current catalog unique identifier
        /// </summary>
        /// <param name="catalogId">Unique identifier of the catalog to set</param>
        void SetCatalogId(Guid catalogId);

        /// <summary>
        /// Sets the current currency from its unique identifier
        /// </summary>
        /// <param name="currencyId">Currency unique identifier to set</param>
        void SetCurrency(int currencyId);

        /// <summary>
        /// Sets the current contextual location.
        /// </summary>
        /// <param name="countryId">The unique identifier of the country to set.</param>
        /// <param name="regionId">The unique identifier of the region to set.</param>
        /// <param name="zipCode">The zip code to set.</param>
        void SetLocation(int countryId, Guid? regionId = null, string zipCode = null);
    }
}
