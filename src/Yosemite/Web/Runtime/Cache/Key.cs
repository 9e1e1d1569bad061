namespace Melreza.WebStore.Yosemite.Web.Runtime.Cache
{
    /// <summary>
    /// Key object that contain cache key
    /// </summary>
    public class Key
    {
        #region CONST
        /// <summary>
        /// Every key part is wrapped in square brackets, so the parts can be concatenated into one
        /// cache key string, for example "[products][42]".
        /// </summary>
        protected const string KeyContainerPattern = "[{0}]";
        #endregion

        #region Properties
        /// <summary>
        /// Get the Key Name
        /// </summary>
        public string Name { get; set; }
        #endregion

        #region ctors
        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="name">Key Name</param>
        public Key(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Get the key as string version
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // A null Name formats as "[]", so a null key name still adds a bracket pair to the
            // cache key.
            return string.Format(KeyContainerPattern, Name);
        }
        #endregion
    }
}
