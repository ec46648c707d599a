using System;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.Authentication.OAuth
{
    /// <summary>
    /// The single place that decides the OAuth issuer identifier (RFC 8414 section 3).
    /// The issuer advertised in discovery, the aud of every token issued and the iss checked on every token must
    /// all be the same identifier, so the token endpoints resolve it here and nowhere else.
    /// </summary>
    public static class OAuthIssuer
    {
        /// <summary>
        /// The AppSetting listing the public issuer identifiers a client may present.
        /// Comma, semicolon and/or whitespace separated. Empty or absent means present the backend's own
        /// authority verbatim, which is the right answer for a backend reached directly.
        /// </summary>
        public const string AllowedIssuersSetting = "Renraro:OAuthAllowedIssuers";

        /// <summary>
        /// The forwarded headers, which are the only reason the resolved form differs from the real request.
        /// 
        /// Not the RFC 7239 Forwarded header.
        /// </summary>
        public const string ForwardedProtoHeader = "X-Forwarded-Proto";
        /// <summary>
        /// Only the first, client-most value of each header is read, so a proxy appending further
        /// values never changes the result.
        /// </summary>
        public const string ForwardedHostHeader = "X-Forwarded-Host";
        public const string ForwardedPrefixHeader = "X-Forwarded-Prefix";

        /// <summary>
        /// Parses the allowed issuer identifiers setting: trimmed, trailing slash removed, deduplicated.
        /// Only absolute http(s) URLs without query, fragment or user info are accepted; anything else is
        /// silently dropped.
        /// </summary>
        public static IReadOnlyList<string> ParseAllowedIssuers(string setting)
        {
            // A null setting parses to an empty list, which makes Resolve return the fallback.
            return (setting ?? "")
                .Split(new[] { ';', ',', ' ', '\r', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(value => value.Trim().TrimEnd('/'))
                .Where(isValidIssuer)
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToList();
        }

        /// <summary>
        /// Resolves the issuer identifier a client should be told to use.
        /// 
        /// A client only ever sees the public name of the environment in front of it, while the backend
        /// listens on its own process and port. The forwarded headers are the only place that difference is
        /// recorded, so they are unsigned and may be forged: the resolved form is therefore accepted only when
        /// it reconstructs EXACTLY one identifier in the explicit AppSetting allow-list. A forgery for any
        /// other host, port, path or scheme reconstructs something that is not in the list (and X-Forwarded-Host
        /// itself is matched as the full authority, so a port cannot be appended) and falls back to the
        /// configured authority, which is what a directly-reached backend must use anyway.
        /// </summary>
        public static string Resolve(string requestIssuer, string forwardedProto, string forwardedHost, string forwardedPrefix, IReadOnlyList<string> allowedIssuers)
        {
            var fallback = (requestIssuer ?? "").TrimEnd('/');
            var host = firstValue(forwardedHost);
            // Without a forwarded host there is nothing to reconstruct, and without an allow-list
            // no reconstruction may be accepted.
            if (string.IsNullOrEmpty(host) || allowedIssuers == null || allowedIssuers.Count == 0)
                return fallback;

            // A missing proto borrows the request's own scheme; new Uri throws here if the
            // fallback is not an absolute URI.
            var scheme = firstValue(forwardedProto) ?? new Uri(fallback).Scheme;
            var prefix = (firstValue(forwardedPrefix) ?? "").Trim('/');
            var forwarded = scheme + "://" + host + (prefix.Length > 0 ? "/" + prefix : "");

            // The list entry is returned rather than the reconstruction, so the casing the client
            // sees is the configured one.
            return allowedIssuers.FirstOrDefault(allowed => string.Equals(allowed, forwarded, StringComparison.OrdinalIgnoreCase)) ?? fallback;
        }

        /// <summary>First value of a comma-joined forwarded header, trimmed, null if there is none.</summary>
        private static string firstValue(string header)
        {
            // Example: "a.example, b.example" yields "a.example"; a blank or null header yields
            // null.
            var first = header?.Split(',')[0].Trim();
            return string.IsNullOrEmpty(first) ? null : first;
        }

        private static bool isValidIssuer(string value)
        {
            // Relative values such as "data.example" fail here because no scheme is given.
            if (!Uri.TryCreate(value, UriKind.Absolute, out var uri))
                return false;
            if (uri.Scheme != Uri.UriSchemeHttps && uri.Scheme != Uri.UriSchemeHttp)
                return false;
            // Entries with a query, fragment or user info could never equal a reconstruction built
            // from scheme, host and prefix.
            return string.IsNullOrEmpty(uri.Query) && string.IsNullOrEmpty(uri.Fragment) && string.IsNullOrEmpty(uri.UserInfo);
        }
    }
}
