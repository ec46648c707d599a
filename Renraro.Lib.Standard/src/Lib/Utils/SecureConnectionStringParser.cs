using Renraro.Lib.Exceptions;
using System;
using System.Collections.Generic;

namespace Renraro.Lib.Utils
{
    public abstract class SecureConnectionStringParser
    {
        protected static string toSecureConnectionString(string connectionString, IReadOnlyDictionary<string, Renraro.Utils.MaskingType> sensitiveParameters)
        {
            ArgumentValidation.ThrowIfNull(connectionString, nameof(connectionString), null);

            // Blank input is returned as is, so an all-whitespace string is not trimmed to empty.
            if (string.IsNullOrWhiteSpace(connectionString))
            {
                return connectionString;
            }

            connectionString = connectionString.Trim();
            // Splitting on ';' does not honour quoting, so a password that contains ';' is masked
            // only up to that character.
            var parameters = connectionString.Split(';');

            for (var i = 0; i < parameters.Length; ++i)
            {
                var equalSignLocation = parameters[i].IndexOf('=');

                // A separator at index 0 means an empty key, and segments without '=' are left
                // untouched.
                if (equalSignLocation > 0)
                {
                    var key = parameters[i].Substring(0, equalSignLocation);
                    var value = parameters[i].Substring(equalSignLocation + 1);

                    // Keys are trimmed only for the lookup; the original key text, spacing
                    // included, is written back unchanged.
                    if (sensitiveParameters.TryGetValue(key.Trim(), out var maskingType))
                    {
                        parameters[i] = key + '=' + Renraro.Utils.MaskedStringUtils.MaskApiKey(value, maskingType);
                    }
                }
            }

            return string.Join(";", parameters);
        }

        /// <summary>
        /// Compares <paramref name="currentConnectionString"/> and <paramref name="newConnectionString"/> and if their values for sensitive properties are the same - restores them back
        /// To avoid applying extra modifications that result from how values are masked and unmasked.
        /// Assumes that currentValue is the actual value that was already saved, thefore preferred over newValue in case they are equal
        /// </summary>
        /// <param name="currentConnectionString">Satandard connection string. Can't contain masked sensitive values</param>
        /// <param name="newConnectionString">Will usually be a masked secure connection string.</param>
        /// <returns>An updated <paramref name="newConnectionString"/> with restored sensitive values. Any masked value will be restored to the unmasked value that appears in <paramref name="currentConnectionString"/>.
        /// Any other value in <paramref name="newConnectionString"/> is kept as it is. No other validation is made regarding the result connection string</returns>
        protected static string getUpdatedConnectionStringUnmasked(
            string currentConnectionString,
            string newConnectionString,
            IReadOnlyDictionary<string, Renraro.Utils.MaskingType> sensitiveParameters)
        {
            ArgumentValidation.ThrowIfNull(currentConnectionString, nameof(currentConnectionString), null);
            ArgumentValidation.ThrowIfNull(newConnectionString, nameof(newConnectionString), null);

            var existingKeysToValues = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            // Only the first occurrence of each sensitive key is recorded, so with "pwd=a;pwd=b"
            // every masked pwd in the new string becomes "a".
            foreach (var param in currentConnectionString.Trim().Split(';'))
            {
                var equalSignLocation = param.IndexOf('=');

                if (equalSignLocation > 0)
                {
                    var paramName = param.Substring(0, equalSignLocation).Trim();

                    // Keys match ignoring case, so "PWD" in one string pairs with "pwd" in the
                    // other.
                    if (sensitiveParameters.ContainsKey(paramName))
                    {
                        if (!existingKeysToValues.ContainsKey(paramName))
                        {
                            // The raw value after '=' is kept untrimmed so the restored text
                            // matches what was stored.
                            existingKeysToValues.Add(paramName, param.Substring(equalSignLocation + 1));
                        }
                    }
                }
            }

            var newConnectionStringParams = newConnectionString.Trim().Split(';');
            for (var i = 0; i < newConnectionStringParams.Length; ++i)
            {
                var equalSignLocation = newConnectionStringParams[i].IndexOf('=');

                if (equalSignLocation > 0)
                {
                    var paramName = newConnectionStringParams[i].Substring(0, equalSignLocation);
                    var paramValue = newConnectionStringParams[i].Substring(equalSignLocation + 1);

                    // A value is restored only when it still looks masked and the key had a value
                    // in the current string; edited or new passwords stay as entered.
                    if (sensitiveParameters.TryGetValue(paramName.Trim(), out var maskingType)
                        && Renraro.Utils.MaskedStringUtils.IsApiKeyMasked(paramValue, maskingType)
                        && existingKeysToValues.TryGetValue(paramName.Trim(), out var existingValue))
                    {
                        // Only the value is swapped; the key spelling from the new string is kept.
                        newConnectionStringParams[i] = paramName + '=' + existingValue;
                    }
                }
            }

            return string.Join(";", newConnectionStringParams);
        }
    }
}
