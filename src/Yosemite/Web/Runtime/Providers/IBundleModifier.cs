/*
 * Contract for code handed an existing Bundle to alter; it returns nothing.
 */
using System.Web.Optimization;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Providers
{
    public interface IBundleModifier
    {
        void Modify(Bundle bundle);
    }
}
