/*
 * Hands the Graph request pipeline one fixed bearer token. BaseBearerTokenAuthenticationProvider
 * wraps this class, and every request gets the same token whatever its URI.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Kiota.Abstractions.Authentication;

namespace Renraro.Authentication
{
    internal class AccessTokenProvider : IAccessTokenProvider
    {
        public AccessTokenProvider(string accessToken)
        {
            // A null, empty or whitespace token fails here with ArgumentException, so a caller
            // that never signed in fails when it builds the client.
            if (string.IsNullOrWhiteSpace(accessToken))
            {
                throw new ArgumentException("Value cannot be null or empty", "accessToken");
            }

            AccessToken = accessToken;
        }

        public string AccessToken { get; private set; }
        public AllowedHostsValidator AllowedHostsValidator { get; }

        public Task<string> GetAuthorizationTokenAsync(Uri uri, Dictionary<string, object> additionalAuthenticationContext = null, CancellationToken cancellationToken = default)
        {
            // The uri and the context are ignored, and the stored token comes back as an already
            // completed task.
            return Task.FromResult(AccessToken);
        }
    }
}
