using System;
using System.Collections.Generic;

namespace Renraro.Lib.Utils
{
    /// <summary>
    /// Treats both "password" and "pwd" as secrets; keys match without regard to case.
    /// </summary>
    public class DataBaseConnectionStringParser : SecureConnectionStringParser
    {
        private const string PASSWORD_PARAMETER_NAME = "password";
        private const string PWD_PARAMETER_NAME = "pwd";

        private static readonly IReadOnlyDictionary<string, Renraro.Utils.MaskingType> SENSITIVE_PARAMETERS = 
            new Dictionary<string, Renraro.Utils.MaskingType>(StringComparer.OrdinalIgnoreCase)
            {
                { PASSWORD_PARAMETER_NAME, Renraro.Utils.MaskingType.FullyLength8 },
                { PWD_PARAMETER_NAME, Renraro.Utils.MaskingType.FullyLength8 }
            };

        /// <summary>
        /// The private constructor leaves only the static members for use.
        /// </summary>
        private DataBaseConnectionStringParser()
        {
        }

        /// <summary>
        /// Masks sensitive data in the DB's credentials in a connection string
        /// </summary>
        public static string ToSecureConnectionString(string connectionString)
        {
            return toSecureConnectionString(connectionString, SENSITIVE_PARAMETERS);
        }

        /// <summary>
        /// Compares <paramref name="currentConnectionString"/> and <paramref name="newConnectionString"/>' 
        /// sensitive data and if they are the same - restores them (to avoid applying modifications which only 
        /// match the masking format)
        /// </summary>
        public static string GetUpdatedConnectionStringUnmasked(string currentConnectionString, string newConnectionString)
        {
            // Only values that still look masked are taken from the current string; all other
            // values are kept as entered.
            return getUpdatedConnectionStringUnmasked(currentConnectionString, newConnectionString, SENSITIVE_PARAMETERS);
        }
    }
}
