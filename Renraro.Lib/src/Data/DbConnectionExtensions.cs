using System.Collections.Generic;

using System.Runtime.CompilerServices;
using System.Data;

namespace Renraro.Data {
    // Extension methods to remember and restore the connection string for DB connections.
    // Useful for closing, reopening connections or getting new connections with the same connection string.
    public static class DbConnectionExtensions {
        /// <summary>
        /// Every read and write of the table takes this lock.
        /// </summary>
        private static object locker = new object();
        private static ConditionalWeakTable<IDbConnection, string> conStrings = new ConditionalWeakTable<IDbConnection, string>();

        public static void SetConnectionStringRemember(this IDbConnection con, string connectionString) {
            lock (locker) {
                // Keyed by connection instance; setting again overwrites the earlier string.
                conStrings.Remove(con);
                conStrings.Add(con, connectionString);
            }
        }

        internal static string GetConnectionStringRemember(this IDbConnection con) {
            lock (locker) {
                // Unrecorded connections yield an empty string, never null.
                return conStrings.TryGetValue(con, out var conStr) ? conStr : "";
            }
        }
    }
}
