using System;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Profile
{
    /// <summary>
    /// Gender.
    /// Because of the lack of enum support in the database, this was chosen instead.
    /// </summary>
    public class Gender
    {
        /// <summary>
        /// The name is read through a delegate on every access, so it follows the culture current
        /// at read time rather than at construction.
        /// </summary>
        private Func<string> _nameAccessor;

        /// <summary>
        /// Identifier of the gender.
        /// </summary>
        public byte Id { get; private set; }

        /// <summary>
        /// Name of the gender.
        /// </summary>
        public string Name { get { return _nameAccessor(); } }

        /// <summary>
        /// Creates a Gender instance.
        /// It is not recommended to use this instead of methods given in Genders.
        /// Random id can cause foreign key errors while using the WebStore.
        /// </summary>
        /// <param name="id">The identifier of the gender.</param>
        /// <param name="nameAccessor">The name accessor of the gender.</param>
        public Gender(byte id, Func<string> nameAccessor)
        {
            // No check is made that the identifier matches one of the instances in Genders.
            this.Id = id;
            this._nameAccessor = nameAccessor;
        }
    }
}
