using System;
using System.Linq;

namespace Renraro.Authentication.OAuth
{
    /// <summary>
    /// Validation of redirect targets.
    /// 
    /// A client may register any https URI, but an open validator would equally accept javascript: and any
    /// other script bearing scheme. The authorization server has to be the thing stopping that, so the scheme
    /// rules live in one place and nowhere else.
    /// </summary>
    public static class OAuthRedirectUris
    {
        /// <summary>
        /// Compared case-insensitively, so "JavaScript" is blocked as well.
        /// </summary>
        private static readonly string[] blockedSchemes = { "javascript", "vbscript", "data", "file", "blob", "about", "view-source", "ftp", "ws", "wss", "mailto", "tel" };

        /// <summary>
        /// Registration and authorization time check: https anywhere, http only on loopback, or a private use
        /// scheme for an installed client that is not one of the blocked schemes. Never a fragment.
        /// </summary>
        public static bool IsAllowed(string redirectUri)
        {
            // Relative and unparsable values are refused before any scheme check.
            if (!Uri.TryCreate(redirectUri, UriKind.Absolute, out var uri))
                return false;
            // A fragment is refused because callback parameters are appended to the query and a
            // fragment would sit after them.
            if (!string.IsNullOrEmpty(uri.Fragment))
                return false;
            if (uri.Scheme == Uri.UriSchemeHttps)
                return true;
            // IsLoopback covers localhost and loopback addresses, so plain http can only reach the
            // user's own machine.
            if (uri.Scheme == Uri.UriSchemeHttp)
                return uri.IsLoopback;
            return isPrivateUseScheme(uri.Scheme);
        }

        private static bool isPrivateUseScheme(string scheme)
        {
            // char.IsLetter admits any Unicode letter, so the upper bound of 'z' limits the first
            // character to ASCII.
            if (string.IsNullOrEmpty(scheme) || !char.IsLetter(scheme[0]) || scheme[0] > 'z')
                return false;
            // Only lower case passes, so a scheme written upper case is refused here rather than
            // normalized.
            if (!scheme.All(c => (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || c == '+' || c == '-' || c == '.'))
                return false;
            return !blockedSchemes.Contains(scheme, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>Exact match, ordinal. No wildcards, no prefixes, no normalization: the redirect URI is a credential and is matched as one.</summary>
        public static bool IsRegistered(OAuthClient client, string redirectUri)
        {
            return client?.RedirectUris != null && client.RedirectUris.Any(r => string.Equals(r, redirectUri, StringComparison.Ordinal));
        }

        /// <summary>Appends the callback parameters, respecting an existing query and skipping empty values.</summary>
        public static string AppendQuery(string redirectUri, params (string Name, string Value)[] parameters)
        {
            // Both names and values are percent-escaped, so a value holding '&' or '=' cannot add
            // a parameter.
            var query = string.Join("&", parameters.Where(p => !string.IsNullOrEmpty(p.Value)).Select(p => Uri.EscapeDataString(p.Name) + "=" + Uri.EscapeDataString(p.Value)));
            if (query.Length == 0)
                return redirectUri;
            // Any '?' in the URI counts as an existing query and the parameters are joined with
            // '&'.
            return redirectUri + (redirectUri.Contains("?") ? "&" : "?") + query;
        }
    }
}
