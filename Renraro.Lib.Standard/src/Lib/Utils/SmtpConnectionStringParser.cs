/*
 * TryParse walks the parts split by SplitAndEscapeStringUtil and matches each key to a property of
 * a new SmtpConnectionString. It returns that object only after every part has been accepted and
 * Host has been set. ToConnectionString writes all seven keys back in a fixed order, escaping the
 * text values with the same utility. A repeated key is not rejected; its later value overwrites
 * the earlier one, so "Host=a;Host=b" gives Host "b".
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Renraro.Utils;

namespace Renraro.Lib.Utils
{
    /// <summary>
    /// Reads and writes "Host=...;Port=...;FromAddress=...;FromName=...;UseSSL=...;UID=...;PWD=..."
    /// strings. Keys match without regard to case; a ';' inside a value is escaped as "\;".
    /// </summary>
    public static class SmtpConnectionStringParser
    {
        private const string HOST = "Host";
        private const string PORT = "Port";
        private const string FROM_ADDRESS = "FromAddress";
        private const string FROM_NAME = "FromName";
        private const string USE_SSL = "UseSSL";
        private const string USER_ID = "UID";
        private const string PASSWORD = "PWD";

        /// <summary>
        /// Fails on a blank string, a part without '=', an unknown key, a Port that is no number,
        /// a UseSSL that is no boolean, or a missing Host.
        /// </summary>
        public static bool TryParse(string connectionString, out SmtpConnectionString smtpConnectionString)
        {
            smtpConnectionString = null;
            if (string.IsNullOrWhiteSpace(connectionString))
                return false;

            var result = new SmtpConnectionString();
            foreach (var part in SplitAndEscapeStringUtil.SplitStringOnSemicolon(connectionString.Trim()))
            {
                // Blank parts are skipped, so a trailing ';' or ";;" is allowed: "Host=a;" parses.
                if (part.Trim().Length == 0)
                    continue;
                var equalSignLocation = part.IndexOf('=');
                // The test uses <= 0 so that it rejects both a part without '=' (IndexOf gives -1)
                // and an empty key such as "=x" (IndexOf gives 0).
                if (equalSignLocation <= 0)
                    return false;
                var key = part.Substring(0, equalSignLocation).Trim();
                // Splitting at the first '=' keeps later ones in the value: "PWD=a=b" gives the
                // password "a=b". Host and FromAddress are trimmed, while FromName, UID and PWD
                // keep their spaces.
                var value = part.Substring(equalSignLocation + 1);

                if (key.Equals(HOST, StringComparison.OrdinalIgnoreCase))
                    result.Host = value.Trim();
                else if (key.Equals(PORT, StringComparison.OrdinalIgnoreCase))
                {
                    // NumberStyles.Integer allows surrounding whitespace and a sign, so "Port= 25
                    // " gives 25, and "-1" is accepted as well.
                    if (!int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var port))
                        return false;
                    result.Port = port;
                }
                else if (key.Equals(FROM_ADDRESS, StringComparison.OrdinalIgnoreCase))
                    result.FromAddress = value.Trim();
                else if (key.Equals(FROM_NAME, StringComparison.OrdinalIgnoreCase))
                    result.FromName = value;
                else if (key.Equals(USE_SSL, StringComparison.OrdinalIgnoreCase))
                {
                    // bool.TryParse accepts "true" and "False" in any case and ignores surrounding
                    // whitespace. Any other text, such as "1" or "yes", fails the whole parse.
                    if (!bool.TryParse(value, out var useSsl))
                        return false;
                    result.UseSSL = useSsl;
                }
                else if (key.Equals(USER_ID, StringComparison.OrdinalIgnoreCase))
                    result.Username = value;
                else if (key.Equals(PASSWORD, StringComparison.OrdinalIgnoreCase))
                    result.Password = value;
                else
                    return false;
            }

            // Host is the only required key, so a string such as "Port=25" on its own fails here.
            if (string.IsNullOrEmpty(result.Host))
                return false;

            smtpConnectionString = result;
            return true;
        }

        public static string ToConnectionString(SmtpConnectionString smtpConnectionString)
        {
            // A null text property is written as an empty value, as in "UID=", and reads back as
            // "" rather than null. UseSSL is written as "True" or "False", which TryParse accepts
            // again.
            var parts = new List<string>
            {
                HOST + "=" + escape(smtpConnectionString.Host),
                PORT + "=" + smtpConnectionString.Port.ToString(CultureInfo.InvariantCulture),
                FROM_ADDRESS + "=" + escape(smtpConnectionString.FromAddress),
                FROM_NAME + "=" + escape(smtpConnectionString.FromName),
                USE_SSL + "=" + smtpConnectionString.UseSSL.ToString(),
                USER_ID + "=" + escape(smtpConnectionString.Username),
                PASSWORD + "=" + escape(smtpConnectionString.Password)
            };
            return string.Join(";", parts);
        }

        private static string escape(string value) => SplitAndEscapeStringUtil.EscapeSemicolons(value ?? string.Empty);
    }
}
