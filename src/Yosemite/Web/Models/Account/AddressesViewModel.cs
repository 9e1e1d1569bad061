/*
 * View model exposing address choices as select list items. Its getter replaces a null list with
 * an empty one, so views can enumerate it without a null check, even after null is assigned.
 */
namespace Melreza.WebStore.Yosemite.Web.Models.Account
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Web.Mvc;

    public class AddressesViewModel
    {
        #region Fields
        private IEnumerable<SelectListItem> _addresses;
        #endregion Fields

        #region Constructors
        #endregion Constructors

        #region Properties
        public IEnumerable<SelectListItem> Addresses
        {
            get
            {
                if (this._addresses == null)
                    this.Addresses = Enumerable.Empty<SelectListItem>();

                return this._addresses;
            }
            set { this._addresses = value; }
        }
        #endregion Properties
    }
}
