/*
 * Stores user context values in the ASP.NET session, each under its own key. A missing value, or
 * one of another type, falls back to the provider, and a non-default result is stored. Setting a
 * default value such as null, 0 or false removes the key instead of storing it.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace Melreza.WebStore.Yosemite.Web.Runtime.UserContext
{
    public class SessionUserContext : IUserContext
    {
        private readonly HttpSessionStateBase _session;

        public SessionUserContext(HttpContextWrapper context)
        {
            _session = context.Session;
        }

        public TValue Get<TValue>(string key)
        {
            return Get(key, () => default(TValue));
        }

        public TValue Get<TValue>(string key, Func<TValue> valueProvider)
        {
            object value = _session[key];

            // A stored value of another type counts as missing and is overwritten when the
            // provider returns a non-default value.
            if (value is TValue)
                return (TValue)value;

            TValue defaultValue = valueProvider();
            if (!EqualityComparer<TValue>.Default.Equals(defaultValue, default(TValue)))
                _session[key] = defaultValue;

            return defaultValue;
        }

        public void Set<TValue>(string key, TValue value)
        {
            if (EqualityComparer<TValue>.Default.Equals(value, default(TValue)))
            {
                _session.Remove(key);
            }
            else
            {
                _session[key] = value;
            }
        }
    }
}
