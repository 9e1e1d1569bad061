/*
 * Plain data holder for a segment: a Guid key, a code, a description and an external code, all
 * settable with no validation.
 */
using System;

namespace Melreza.WebStore.Client
{
    #region Segment
    public partial class Segment
    {
        #region Fields
        private Guid _segmentId;
        private string _code;
        private string _description;
        /// <summary>
        /// ExternalCode is stored apart from Code; nothing links or checks the two, so they can
        /// differ or both be null.
        /// </summary>
        private string _externalCode;
        #endregion Fields

        #region Constructors
        public Segment()
            : base()
        {

        }
        #endregion Constructors

        #region Properties
        public virtual Guid SegmentId { get { return this._segmentId; } set { this._segmentId = value; } }
        public virtual string Code { get { return this._code; } set { this._code = value; } }
        public virtual string Description { get { return this._description; } set { this._description = value; } }
        public virtual string ExternalCode { get { return this._externalCode; } set { this._externalCode = value; } }
        #endregion Properties
    }
    #endregion Segment
}
