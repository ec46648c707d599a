/*
 * Runs the authorization code flow with PKCE for a web sign-in. CreateAuthorizeUrl builds the
 * tenant's authorize URL with the caller's state and S256 code challenge. When the browser returns
 * with a code, RedeemCodeAsync trades it and the matching verifier for an access token, through a
 * confidential client that proves itself with the secret. The caller keeps state and verifier
 * between the two calls and passes the same redirectUri to both.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.Identity.Client;
using Renraro.Lib.Exceptions;
using System.Threading;

namespace Renraro.Authentication
{
    public class AzureWebLogin
    {
        private readonly string _tenantId;
        private readonly string _clientId;
        private readonly string _clientSecret;

        public AzureWebLogin(string tenantId, string clientId, string clientSecret)
        {
            ArgumentValidation.ThrowIfNullOrWhitespace(tenantId, nameof(tenantId));
            ArgumentValidation.ThrowIfNullOrWhitespace(clientId, nameof(clientId));
            ArgumentValidation.ThrowIfNullOrWhitespace(clientSecret, nameof(clientSecret));

            // The IDs are trimmed, e.g. " abc " becomes "abc"; the secret is kept exactly as
            // given.
            _tenantId = tenantId.Trim();
            _clientId = clientId.Trim();
            _clientSecret = clientSecret;
        }

        public string CreateAuthorizeUrl(string redirectUri, string state, string codeChallenge)
        {
            ArgumentValidation.ThrowIfNullOrWhitespace(redirectUri, nameof(redirectUri));
            ArgumentValidation.ThrowIfNullOrWhitespace(state, nameof(state));
            ArgumentValidation.ThrowIfNullOrWhitespace(codeChallenge, nameof(codeChallenge));

            // offline_access asks for a refresh token, select_account forces the account picker,
            // and query mode returns the code in the redirect's query string.
            var parameters = new[]
            {
        ("client_id", _clientId),
        ("response_type","code"),
        ("response_mode","query"),
        ("redirect_uri", redirectUri),
        ("scope","openid profile offline_access https://graph.microsoft.com/user.read"),
        ("state", state),
        ("code_challenge", codeChallenge),
        ("code_challenge_method","S256"),
        ("prompt", "select_account")
    };

            // Every name and value is percent-encoded, so the spaces in scope become %20.
            var q = string.Join("&", parameters
                .Select(p => Uri.EscapeDataString(p.Item1) + "=" + Uri.EscapeDataString(p.Item2)));

            var authority = $"https://login.microsoftonline.com/{Uri.EscapeDataString(_tenantId)}";
            return $"{authority}/oauth2/v2.0/authorize?{q}";
        }

        public async Task<string> RedeemCodeAsync(string redirectUri, string code, string codeVerifier, CancellationToken cancellationToken)
        {
            ArgumentValidation.ThrowIfNullOrWhitespace(redirectUri, nameof(redirectUri));
            ArgumentValidation.ThrowIfNullOrWhitespace(code, nameof(code));
            ArgumentValidation.ThrowIfNullOrWhitespace(codeVerifier, nameof(codeVerifier));

            // A new confidential client is built for each redemption; its redirect URI must match
            // the one in the authorize request.
            var app = ConfidentialClientApplicationBuilder
                .Create(_clientId)
                .WithClientSecret(_clientSecret)
                .WithAuthority(AzureConstants.Authority(_tenantId))
                .WithRedirectUri(redirectUri)
                .Build();

            var result = await app.AcquireTokenByAuthorizationCode(new[] { AzureConstants.GraphUserReadScope }, code)
                .WithPkceCodeVerifier(codeVerifier)
                .ExecuteAsync(cancellationToken);

            // Only the access token is returned; the rest of the result is dropped.
            return result.AccessToken;

        }
    }
}
