/*
 * Keeps a per-user key/value context in one cookie: the whole dictionary is serialized to JSON,
 * gzip-compressed and Base64-encoded. The request cookie is decoded once per instance and cached,
 * and each Set writes the whole dictionary back to the response cookie. An unreadable cookie
 * counts as an empty context. Values that come back from JSON as strings or dictionaries are
 * converted to the type asked for.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;

namespace Melreza.WebStore.Yosemite.Web.Runtime.UserContext
{
    public class CookieContext : IUserContext
    {
        #region Constants

        private const string CookieName = "CookieContext";

        #endregion Constants

        private readonly HttpContextWrapper _context;
        private readonly JavaScriptSerializer _serializer;
        /// <summary>
        /// Loaded lazily from the request cookie by Values, it also holds changes made during this
        /// request.
        /// </summary>
        private IDictionary<string, object> _values;

        public CookieContext(HttpContextWrapper context)
        {
            _context = context;
            _serializer = new JavaScriptSerializer();
        }

        protected IDictionary<string, object> Values
        {
            get
            {
                // Loaded once per instance, so later reads in the same request see values set
                // earlier even though the request cookie is unchanged.
                if (_values == null)
                {
                    HttpCookie cookie = _context.Request.Cookies[CookieName];
                    string serializedValue = null;
                    if (cookie != null && !string.IsNullOrEmpty(cookie.Value))
                        serializedValue = cookie.Value;
                    _values = DeserializeValue(serializedValue);
                }
                return _values;
            }
        }

        public TValue Get<TValue>(string key)
        {
            return Get(key, () => default(TValue));
        }
        /// <summary>
        /// The provider is called only when the key is missing or holds null, and its result is not
        /// stored, unlike in SessionUserContext.
        /// </summary>
        public TValue Get<TValue>(string key, Func<TValue> valueProvider)
        {
            object value = null;
            if (Values.ContainsKey(key))
                value = Values[key];

            // Values set during this request are still the original objects, so they pass this
            // type test without conversion.
            if (value is TValue)
                return (TValue)value;

            // The JSON round trip gives back strings and dictionaries (a Guid, an object): they are
            // converted to the type asked for.
            if (value != null)
                return _serializer.ConvertToType<TValue>(value);

            return valueProvider();
        }

        /// <summary>
        /// Null removes the key and rewrites the cookie only if the key existed. Default non-null
        /// values such as 0 or false are stored, not removed.
        /// </summary>
        public void Set<TValue>(string key, TValue value)
        {
            if (value == null)
            {
                if (Values.ContainsKey(key))
                {
                    Values.Remove(key);
                    PersistValues();
                }
            }
            else
            {
                Values[key] = value;
                PersistValues();
            }
        }

        /// <summary>
        /// Rewrites the whole dictionary after every change. SetCookie replaces a cookie of the
        /// same name already in the response, so several Sets in one request leave only the last
        /// state.
        /// </summary>
        private void PersistValues()
        {
            string serializedValue = SerializeValue(Values);
            if (string.IsNullOrEmpty(serializedValue))
                _context.Response.Cookies.Remove(CookieName);

            var cookie = new HttpCookie(CookieName);
            cookie.Value = serializedValue;
            _context.Response.SetCookie(cookie);
        }

        /// <summary>
        /// A missing or empty cookie gives an empty dictionary rather than null, so Values is never
        /// null.
        /// </summary>
        private IDictionary<string, object> DeserializeValue(string serializedValue)
        {
            if (string.IsNullOrEmpty(serializedValue))
                return new Dictionary<string, object>();

            try
            {
                byte[] zippedSerializedValue = Convert.FromBase64String(serializedValue);
                using (var sourceStream = new MemoryStream(zippedSerializedValue))
                using (var gZipStream = new GZipStream(sourceStream, CompressionMode.Decompress))
                using (var reader = new StreamReader(gZipStream))
                {
                    // Capped at the serializer's MaxJsonLength, so a small compressed cookie
                    // cannot expand into an unbounded string before deserialization.
                    string jsonValue = ReadToEnd(reader, _serializer.MaxJsonLength);

                    // JSON that deserializes to null, such as the literal null, falls back to an
                    // empty dictionary.
                    return _serializer.Deserialize<IDictionary<string, object>>(jsonValue) ??
                        new Dictionary<string, object>();
                }
            }
            catch (Exception e) when (e is FormatException || e is IOException || e is ArgumentException || e is InvalidOperationException)
            {
                // A cookie that cannot be read (truncated or edited) counts as no context.
                return new Dictionary<string, object>();
            }
        }

        /// <summary>
        /// Reads in 4096-character chunks and throws before appending once the total would pass
        /// maxLength. With maxLength 5000, the first chunk brings the total to 4096, and the second
        /// would bring it to 8192, so it throws. The long cast keeps the sum from overflowing int.
        /// </summary>
        private static string ReadToEnd(TextReader reader, int maxLength)
        {
            var builder = new StringBuilder();
            var buffer = new char[4096];
            int read;
            while ((read = reader.Read(buffer, 0, buffer.Length)) > 0)
            {
                if ((long)builder.Length + read > maxLength)
                    throw new InvalidDataException("The cookie value exceeds the maximum JSON length.");
                builder.Append(buffer, 0, read);
            }
            return builder.ToString();
        }

        private string SerializeValue(IDictionary<string, object> value)
        {
            // Returns null for an empty dictionary, which PersistValues treats as nothing left to
            // store.
            if (value == null || !value.Any())
                return null;

            string serializedValue = _serializer.Serialize(value);

            using (var destinationStream = new MemoryStream())
            {
                // The writer and gzip stream are disposed before ToArray, so the compressed data
                // and gzip trailer are flushed. MemoryStream.ToArray still works after the stream
                // is closed.
                using (var gZipStream = new GZipStream(destinationStream, CompressionLevel.Optimal))
                using (var writer = new StreamWriter(gZipStream))
                {
                    writer.Write(serializedValue);
                }

                byte[] zippedSerializedValue = destinationStream.ToArray();
                return Convert.ToBase64String(zippedSerializedValue);
            }
        }
    }
}
