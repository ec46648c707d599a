using System.Collections.Generic;

using System.Runtime.CompilerServices;
using System.Data;

namespace Renraro.Data {
    // Extension methods to remember and restore the connection string for DB connections.
    // Useful for closing, reopening connections or getting new connections with the same connection string.
    public static class DbConnectionExtensions {
        /// <summary>
        /// Dictionary isn't safe for concurrent access, so every read and write takes this lock.
        /// </summary>
        private static object locker = new object();
        private static Dictionary<int, string> conStrings = new Dictionary<int, string>();

        public static void SetConnectionStringRemember(this IDbConnection con, string connectionString) {
            lock (locker) {
                // Keyed by hash code; setting again overwrites the earlier string.
                conStrings[con.GetHashCode()] = connectionString;
            }
        }

        internal static string GetConnectionStringRemember(this IDbConnection con) {
            lock (locker) {
                // Unrecorded connections yield an empty string, never null.
                return conStrings.TryGetValue(con.GetHashCode(), out var conStr) ? conStr : "";
            }
        }
    }
}
