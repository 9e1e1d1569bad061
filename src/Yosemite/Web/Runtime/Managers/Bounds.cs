/*
 * Holds a decimal range as a settable Min and Max pair.
 */
namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers
{
    public class Bounds
    {
        public decimal Min { get; set; }
        public decimal Max { get; set; }
    }
}
