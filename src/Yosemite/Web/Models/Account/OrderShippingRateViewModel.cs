/*
 * Describes one shipping option for display: a code, a carrier, a description and a logo.
 */
using Melreza.WebStore.Yosemite.Web.Models.Shared;

namespace Melreza.WebStore.Yosemite.Web.Models.Account
{
    public class OrderShippingRateViewModel
    {
        public string Code { get; set; }
        public string Carrier { get; set; }
        public string Description { get; set; }
        public ImageViewModel Logo { get; set; }
        /// <summary>
        /// A flag with no logic here. A view or controller reads it to decide how to treat the
        /// rate.
        /// </summary>
        public bool IsOrderSubsetVirtual { get; set; }
    }
}
