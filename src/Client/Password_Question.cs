/*
 * Plain data holder for a password security question, carrying its text, a code, a byte status and
 * creation and modification audit fields behind virtual properties, with no validation or logic.
 */
using System;

namespace Melreza.WebStore.Client
{
    #region Password_Question
    public partial class Password_Question
    {
        #region Fields
        /// <summary>
        /// A new instance holds Guid.Empty, null strings, status 0 and DateTime.MinValue dates;
        /// nothing here assigns them, so every value comes from the code that fills the object.
        /// </summary>
        private Guid _contentItemId;
        private string _question;
        private string _code;
        private byte _status;
        private DateTime _creationDate;
        private DateTime _lastModificationDate;
        private string _creatorUserName;
        private string _lastModificatorUserName;
        #endregion Fields

        #region Constructors
        public Password_Question()
            : base()
        {

        }
        #endregion Constructors

        #region Properties
        public virtual Guid ContentItemId { get { return this._contentItemId; } set { this._contentItemId = value; } }
        public virtual string Question { get { return this._question; } set { this._question = value; } }
        public virtual string Code { get { return this._code; } set { this._code = value; } }
        /// <summary>
        /// Status accepts any byte from 0 to 255; no allowed set is enforced.
        /// </summary>
        public virtual byte Status { get { return this._status; } set { this._status = value; } }
        public virtual DateTime CreationDate { get { return this._creationDate; } set { this._creationDate = value; } }
        public virtual DateTime LastModificationDate { get { return this._lastModificationDate; } set { this._lastModificationDate = value; } }
        public virtual string CreatorUserName { get { return this._creatorUserName; } set { this._creatorUserName = value; } }
        public virtual string LastModificatorUserName { get { return this._lastModificatorUserName; } set { this._lastModificatorUserName = value; } }

        #endregion Properties
    }
    #endregion Password_Question
}
