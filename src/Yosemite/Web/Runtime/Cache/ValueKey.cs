/*
 * A cache key part that carries a value and renders as "[Name:Value]".
 */
namespace Melreza.WebStore.Yosemite.Web.Runtime.Cache
{
    public class ValueKey : Key
    {
        private const string ValueKeyPartPattern = "{0}:{1}";
        
        /// <summary>
        /// Get the value to add as key
        /// </summary>
        public object Value { get; set; }

        public ValueKey(string name, object value)
            : base(name)
        {
            Value = value;
        }

        public override string ToString()
        {
            // For example, Name "Currency" with Value 2 gives "[Currency:2]", and a null Value
            // gives "[Currency:]".
            return string.Format(KeyContainerPattern, string.Format(ValueKeyPartPattern, Name, Value));
        }
    }
}
