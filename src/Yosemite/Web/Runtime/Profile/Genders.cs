using Melreza.WebStore.Yosemite.Web.Resources.Runtime.Profile;
using System.Collections.Generic;
using System.Linq;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Profile
{
    /// <summary>
    /// List of the genders.
    /// </summary>
    public static class Genders
    {
        /// <summary>
        /// Gender Mr.
        /// </summary>
        public static Gender Mr { get; private set; }

        /// <summary>
        /// Gender Ms.
        /// </summary>
        public static Gender Ms { get; private set; }

        /// <summary>
        /// Gender Mrs.
        /// </summary>
        public static Gender Mrs { get; private set; }

        /// <summary>
        /// Filled lazily on first read of All, after the static constructor has created the three
        /// instances.
        /// </summary>
        private static IEnumerable<Gender> _all;

        /// <summary>
        /// All genders.
        /// </summary>
        public static IEnumerable<Gender> All
        {
            get
            {
                if (_all == null)
                {
                    // Order here is Mrs, Ms, Mr, which is the order callers enumerating All
                    // receive, not the order of the identifiers.
                    _all = new[] { Mrs, Ms, Mr };
                }
                return _all;
            }
        }

        static Genders()
        {
            // Identifiers 0, 1 and 2 are what gets stored, so changing them changes the meaning of
            // existing stored values.
            Mr = new Gender(0, () => Resources.Runtime.Profile.Genders.MrName);
            Ms = new Gender(1, () => Resources.Runtime.Profile.Genders.MsName);
            Mrs = new Gender(2, () => Resources.Runtime.Profile.Genders.MrsName);
        }

        /// <summary>
        /// Finds a Gender by its identifier.
        /// </summary>
        /// <param name="id">The identifier of the gender.</param>
        /// <returns>If found, the gender with the identifier is returned, otherwise MR is returned.</returns>
        public static Gender Find(byte id)
        {
            // An unknown identifier, for example 7, falls back to Mr (id 0) instead of returning
            // null, so callers always get a Gender.
            return All.FirstOrDefault(g => g.Id == id) ?? Mr;
        }
    }
}
