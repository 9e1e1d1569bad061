using System.Web.Optimization;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Providers
{
    /// <summary>
    /// Script bundle appender interface
    /// </summary>
    public interface IScriptBundleAppender
    {
        /// <summary>
        /// Appends the current <see cref="ScriptBundle"/>
        /// </summary>
        /// <param name="bundle">Resource bundle to add files to</param>
        void Append(ScriptBundle bundle);
    }
}
