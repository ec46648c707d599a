/*
 * Adapts an already issued JWT to the Azure.Core TokenCredential contract, so Azure SDK clients
 * can send it as it is. The token and its expiry are fixed at construction, and both GetToken
 * overloads return that same value whatever scopes are requested; nothing here ever renews it.
 */
using Azure.Core;
using Renraro.Lib.Exceptions;
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Threading;
using System.Threading.Tasks;

namespace Renraro.Authentication
{
    internal class AccessTokenCredential : TokenCredential
    {
        public AccessTokenCredential(JwtSecurityToken accessToken)
        {
            ArgumentValidation.ThrowIfNull(accessToken, nameof(accessToken));


            AccessToken = new AccessToken(accessToken.RawData, new DateTimeOffset(accessToken.ValidTo));
        }

        public AccessToken AccessToken { get; private set; }

        public override AccessToken GetToken(TokenRequestContext requestContext, CancellationToken cancellationToken)
        {
            return AccessToken;
        }

        public override ValueTask<AccessToken> GetTokenAsync(TokenRequestContext requestContext, CancellationToken cancellationToken)
        {
            return new ValueTask<AccessToken>(Task.FromResult(AccessToken));
        }
    }
}
