using System;
using System.Collections.Generic;
using System.Linq;
using Melreza.WebStore.Services.Contract.Data.Store;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Extensions
{
    public static class AdditionalDataExtensions
    {
        /// <summary>
        /// The value stored under the code, converted to T; default(T) when there is none.
        /// </summary>
        public static T Get<T>(this IEnumerable<AdditionalDataItem> items, string code)
        {
            var item = items == null ? null : items.FirstOrDefault(i => i.Code == code);
            if (item == null || item.Value == null)
                return default(T);
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return (T)Convert.ChangeType(item.Value, type);
        }

        /// <summary>
        /// Stores the value under the code, replacing the one there.
        /// </summary>
        public static void Update(this ICollection<AdditionalDataItem> items, string code, object value)
        {
            var item = items.FirstOrDefault(i => i.Code == code);
            if (item == null)
                items.Add(new AdditionalDataItem { Code = code, Value = value });
            else
                item.Value = value;
        }
    }
}
