/*
 * A lower and upper decimal price; nothing checks that Min is not above Max.
 */
#pragma warning disable 1591

using System.Linq;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Managers {
    
    public class PriceBounds {
        
        public decimal Min {
            get;
            set;
        }
        
        public decimal Max {
            get;
            set;
        }
    }
}
