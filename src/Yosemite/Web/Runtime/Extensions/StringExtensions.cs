/*
 * Makes a URL segment from text by dropping accent marks and dashing other characters, and writes
 * a timestamp in the server's local zone with an invariant pattern.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Melreza.WebStore.Yosemite.Web.Runtime.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// The name as a URL segment: lower case, without accents, words joined by dashes.
        /// </summary>
        public static string ToNormalizedString(this string value)
        {
            if (string.IsNullOrEmpty(value))
                return string.Empty;
            var withoutAccents = new string(value.Normalize(NormalizationForm.FormD).Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark).ToArray());
            // Example: "Café Déjà Vu!" becomes "cafe-deja-vu"; a letter left outside a to z, such
            // as ß, becomes a dash.
            return Regex.Replace(withoutAccents.ToLowerInvariant(), "[^a-z0-9]+", "-").Trim('-');
        }

        public static string ToLocalTimeZoneString(this DateTimeOffset value)
        {
            return value.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss zzz", CultureInfo.InvariantCulture);
        }
    }
}
