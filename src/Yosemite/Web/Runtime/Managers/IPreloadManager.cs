namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers
{
    /// <summary>
    /// Preload manager interface
    /// </summary>
    public interface IPreloadManager
    {
        /// <summary>
        /// Starts the preloading
        /// </summary>
        /// <param name="strategy">Default or installation preloading strategy</param>
        /// <param name="dataStoreConfiguration">Data store configuration label</param>
        void Start(string strategy, string dataStoreConfiguration);
    }
}
