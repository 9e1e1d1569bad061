namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers
{
    /// <summary>
    /// Interface of search manager
    /// </summary>
    public interface ISearchManager
    {
        /// <summary>
        /// Executes a multi-column search on the index of the given query.
        /// </summary>
        /// <param name="query">The full text query to use for searching.</param>
        /// <param name="index">The index to use for the search.</param>
        /// <param name="pageIndex">The page number.</param>
        /// <param name="pageSize">The number of items per page.</param>
        /// <returns>The search results.</returns>
        SearchResult Search(string index, string query, int pageIndex, int pageSize);
    }
}
