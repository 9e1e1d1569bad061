using System.Collections.Generic;
using System.Web.Optimization;
namespace Melreza.WebStore.Yosemite.Web.Runtime.Providers
{
    /// <summary>
    /// Script bundle provider interface
    /// </summary>
    public interface IScriptBundleProvider
    {
        /// <summary>
        /// Gets all available <see cref="ScriptBundle"/>s related to the current instance
        /// </summary>
        /// <returns>A collection of <see cref="ScriptBundle"/>s</returns>
        IEnumerable<ScriptBundle> GetBundles();
    }
}
