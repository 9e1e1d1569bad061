/*
 * Its members match CreateStoreConfiguration by name and by implicit values 0, 1 and 2.
 */
namespace Melreza.WebStore.Yosemite.Web.Areas.Setup.Runtime
{
    public enum StoreConfiguration
    {
        Blank,
        Basic,
        PreConfigured
    }
}
