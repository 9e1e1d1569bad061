/*
 * Plain data holder for a warehouse key, code and name; ExtendedWarehouse derives from it to add a
 * metadata list.
 */
using System;

namespace Melreza.WebStore.Client
{
    #region Warehouse
    public partial class Warehouse
    {
        #region Fields
        private Guid _warehouseId;
        private string _code;
        private string _name;
        #endregion Fields

        #region Constructors
        public Warehouse()
            : base()
        {

        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// WarehouseId defaults to Guid.Empty, and Code and Name default to null; no uniqueness or
        /// format rule is checked here.
        /// </summary>
        public virtual Guid WarehouseId { get { return this._warehouseId; } set { this._warehouseId = value; } }
        public virtual string Code { get { return this._code; } set { this._code = value; } }
        public virtual string Name { get { return this._name; } set { this._name = value; } }
        #endregion Properties
    }
    #endregion Warehouse
}
