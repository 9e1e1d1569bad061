/*
 * Contract for sources of bundles; SetupScriptBundleProvider yields the setup area's.
 */
using System.Collections.Generic;
using System.Web.Optimization;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Providers
{
    public interface IBundleProvider
    {
        IEnumerable<Bundle> GetBundles();
    }
}
