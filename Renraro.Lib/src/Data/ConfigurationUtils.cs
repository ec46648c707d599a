/*
 * Resolves a named connection string by checking environment variables first and then falling back
 * to the application's configuration. Both lookup methods share the environment step, so a
 * non-blank variable overrides any configured value. The result is null when neither source has
 * the name.
 */
using System.Collections.Generic;
using Renraro.Lib.Exceptions;
using System.Configuration;
using System;
using System.Web.Configuration;

namespace Renraro.Data
{
    public static class ConfigurationUtils
    {
        /// <summary>
        /// Throws for a null or whitespace name before any lookup, but returns null rather than
        /// throwing when nothing is found.
        /// </summary>
        public static ConnectionStringSettings TryGetConnectionString(string connectionStringName)
        {
            ArgumentValidation.ThrowIfNullOrWhitespace(connectionStringName, nameof(connectionStringName));

            var connectionStringSettings = TryGetConnectionStringFromEnvironmentVariable(connectionStringName);
            if (connectionStringSettings != null)
            {
                return connectionStringSettings;
            }

            return ConfigurationManager.ConnectionStrings[connectionStringName];
        }

        /// <summary>
        /// Uses the same order as TryGetConnectionString, but falls back to the web configuration
        /// instead.
        /// </summary>
        public static ConnectionStringSettings TryGetWebConnectionString(string connectionStringName)
        {
            ArgumentValidation.ThrowIfNullOrWhitespace(connectionStringName, nameof(connectionStringName));

            var connectionStringSettings = TryGetConnectionStringFromEnvironmentVariable(connectionStringName);
            if (connectionStringSettings != null)
            {
                return connectionStringSettings;
            }

            return WebConfigurationManager.ConnectionStrings[connectionStringName];
        }

        public static ConnectionStringSettings TryGetConnectionStringFromEnvironmentVariable(string connectionStringName)
        {
            ArgumentValidation.ThrowIfNullOrWhitespace(connectionStringName, nameof(connectionStringName));

            // Prefixes are tried in list order and the first non-blank value wins. For the name
            // "Main", SQLCONNSTR_Main is checked before CUSTOMCONNSTR_Main.
            foreach (var prefix in _connectionStringPrefixes)
            {
                var connectionString = Environment.GetEnvironmentVariable(prefix + connectionStringName);
                if (!string.IsNullOrWhiteSpace(connectionString))
                {
                    // The requested name is kept, so callers see the same name whichever prefix
                    // matched.
                    return new ConnectionStringSettings(connectionStringName, connectionString);
                }
            }

            return null;
        }

        /// <summary>
        /// The order of this list sets the precedence used by the loop.
        /// </summary>
        private static IEnumerable<string> _connectionStringPrefixes = new List<string>
        {
            "",
            "SQLCONNSTR_",
            "SQLAZURECONNSTR_",
            "CUSTOMCONNSTR_"
        };
    }
}
