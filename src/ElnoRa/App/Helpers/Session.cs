/*
 * Static in-memory key/value store shared by all callers and lost when the app process ends.
 */
using System.Collections.Generic;

namespace ElnoRa.App.Helpers
{
    public static class Session
    {
        private static IDictionary<string, object> session = new Dictionary<string, object>();

        /// <summary>
        /// Keeps the first value, since adding an existing key is ignored; with no remove method,
        /// replacing a value requires Clear first.
        /// </summary>
        public static void Add(string key, object value)
        {
            if (!session.ContainsKey(key))
            {
                session.Add(key, value);
            }
        }

        public static bool ContainsKey(string key)
        {
           return session.ContainsKey(key);
        }

        /// <summary>
        /// Returns null for a missing key, which looks the same as a stored null.
        /// </summary>
        public static object Get(string key)
        {
            if (!session.ContainsKey(key))
            {
                return null;
            }
            return session[key];
        }
        public static void Clear()
        {
            session.Clear();
        }
    }
}
