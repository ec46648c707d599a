/*
 * Turns a bearer JWT string into a ClaimsIdentity and then into a principal. ValidateToken first
 * tries the locally issued, HMAC-signed form using the shared token configuration. Only if that
 * fails and an Azure AD tenant is configured does it try the tenant's keys from its OpenID Connect
 * metadata. Each attempt logs and swallows its own errors, so a token that both reject ends in one
 * SecurityTokenValidationException. GetUserPrincipal then wraps the identity according to its
 * audience.
 */
using Renraro.Lib.Exceptions;
using Microsoft.IdentityModel.Protocols;
using Microsoft.IdentityModel.Protocols.OpenIdConnect;
using Microsoft.IdentityModel.Tokens;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IdentityModel.Tokens.Jwt;
using System.Configuration;
using System.Linq;
using System.Security.Claims;
using System.Security.Principal;
using System.Text;
using System.Threading.Tasks;

namespace Renraro.Authentication
{
    /// <summary>
    /// Responsible for validate JWT tokens.
    /// </summary>
    public class JwtTokenValidator : IJwtTokenValidator
    {
        private readonly IRenraroTokenConfiguration _tokenConfiguration;
        public const string AuthSchemeBasic = "Basic ";

        public const string AuthSchemeBearer = "Bearer ";

        /// <summary>
        /// Read from appSettings once per instance; a missing key leaves null, and a null or blank
        /// tenant turns the Azure AD fallback off.
        /// </summary>
        private readonly string _azureADTenant = ConfigurationManager.AppSettings["AzureAD:Tenant"];
        private readonly string _azureADClientId = ConfigurationManager.AppSettings["AzureAD:ClientId"];
        private readonly string _azureADAudience = ConfigurationManager.AppSettings["AzureAD:Audience"];

        public JwtTokenValidator(IRenraroTokenConfiguration tokenConfiguration)
        {
            ArgumentValidation.ThrowIfNull(tokenConfiguration, nameof(tokenConfiguration));

            _tokenConfiguration = tokenConfiguration;
        }

        /// <summary>
        /// Validates the specified token.
        /// </summary>
        /// <param name="token">The token to validate.</param>
        /// <returns>The claims identity of the validated token, or null if the token is not a JWT token.</returns>
        public async Task<ClaimsIdentity> ValidateToken(string token)
        {
            if (string.IsNullOrWhiteSpace(token))
            {
                throw new ArgumentException("Value cannot be null or empty.", nameof(token));
            }

            var tokenHandler = new JwtSecurityTokenHandler();
            // ReadToken only parses and checks no signature or lifetime; the null branch is taken
            // only when the parsed token is not a JwtSecurityToken.
            var securityToken = tokenHandler.ReadToken(token) as JwtSecurityToken;
            
            if (securityToken == null)
            {
                // We don't handle Basic token.
                return null;
            }

            var validatedRenraroClaimsPrincipal = validateRenraroToken(tokenHandler, token);

            // The Azure AD attempt runs only after the local check has returned null, so a token
            // that would pass both is read under the local rules.
            if (validatedRenraroClaimsPrincipal == null && !string.IsNullOrWhiteSpace(_azureADTenant))
            {
                validatedRenraroClaimsPrincipal = await validateAzureADToken(tokenHandler, token);
            }

            if (validatedRenraroClaimsPrincipal == null)
            {
                throw new SecurityTokenValidationException("Could not validate token.");
            }

            return validatedRenraroClaimsPrincipal.Identity as ClaimsIdentity;
        }

        /// <summary>
        /// Gets the principal from the specified claims identity. If it's a Renraro claim, returns an RenraroClaimsPrincipal. 
        /// If it's a Renraro claim from multi-factor authentication, returns a MultiFactorAuthenticationClaimsPrincipal.
        /// Otherwise returns the default ClaimsPrincipal.
        /// </summary>
        /// <param name="claimsIdentity">The claims identity.</param>
        /// <returns>The related iprincipal.</returns>
        public static IPrincipal GetUserPrincipal(ClaimsIdentity claimsIdentity)
        {
            if (claimsIdentity == null)
            {
                return null;
            }

            // Only the first aud claim is compared; tokens from RenraroJwtTokenGenerator carry a
            // single audience.
            var audClaim = claimsIdentity.Claims.FirstOrDefault(c => c.Type == "aud")?.Value;

            if (audClaim == null)
            {
                return null;
            }

            // Example: a token from CreateMfaJwtToken has aud equal to MfaAudience, so it gets the
            // MFA identity, which adds no role claims and skips the username check below.
            if (audClaim == RenraroJwtTokenGenerator.MfaAudience)
            {
                var multiFactorAuthIdentity = new MultiFactorAuthenticationClaimsIdentity(claimsIdentity);
                return new ClaimsPrincipal(multiFactorAuthIdentity);
            }

            // Otherwise return the default.
            var renraroClaimsIdentity = new RenraroClaimsIdentity(claimsIdentity);

            // Username reads the name-identifier claim, which the handler's default inbound claim
            // map produces from the generator's sub claim, so a token without sub ends here with
            // null.
            if (string.IsNullOrEmpty(renraroClaimsIdentity.Username))
            {
                // Could not find any renraro user or user principal name claims.
                return null;
            }

            return new ClaimsPrincipal(renraroClaimsIdentity);
        }

        private ClaimsPrincipal validateRenraroToken(JwtSecurityTokenHandler tokenHandler, string token)
        {
            try
            {

                // The secret becomes key bytes through ASCII, the same encoding the generator
                // signs with; if the two differ, every locally issued token fails here.
                var symmetricKey = Encoding.ASCII.GetBytes(_tokenConfiguration.SecretKey);
                // Issuer and audience must match the configuration, while signature and lifetime
                // are checked by the handler, with the default clock skew of five minutes.
                var validationParameters = new TokenValidationParameters()
                {
                    ValidIssuer = _tokenConfiguration.Issuer,
                    ValidAudiences = _tokenConfiguration.ValidAudiences,
                    ClockSkew = TokenValidationParameters.DefaultClockSkew,
                    IssuerSigningKey = new SymmetricSecurityKey(symmetricKey)
                };

                return tokenHandler.ValidateToken(token, validationParameters, out _);
            }
            catch(Exception e)
            {
                // Any failure, whether expiry, a bad signature or a wrong audience, becomes null,
                // so ValidateToken can move on to the next attempt.
                Trace.WriteLine($"Failed to validate Renraro token - {e.Message}");
                return null;
            }
        }

        private async Task<ClaimsPrincipal> validateAzureADToken(JwtSecurityTokenHandler tokenHandler, string token)
        {
            try
            {
                var metadataAddress = $"https://login.microsoftonline.com/{_azureADTenant}/v2.0/.well-known/openid-configuration";
                var configurationManager = new ConfigurationManager<OpenIdConnectConfiguration>(metadataAddress, new OpenIdConnectConfigurationRetriever());

                var validAudiences = new List<string> { _azureADAudience };
                if (!string.IsNullOrWhiteSpace(_azureADClientId))
                {
                    validAudiences.Add($"api://{_azureADClientId}");
                }

                // The same tenant is listed under several issuer hosts and both path forms; the
                // token's iss must equal one of these strings exactly.
                var validIssuers = new List<string>
                {
                    $"https://login.microsoftonline.com/{_azureADTenant}/",
                    $"https://login.microsoftonline.com/{_azureADTenant}/v2.0",
                    $"https://login.windows.net/{_azureADTenant}/",
                    $"https://login.microsoft.com/{_azureADTenant}/",
                    $"https://sts.windows.net/{_azureADTenant}/",
                };

                var openIdConfig = await configurationManager.GetConfigurationAsync();
                var validationParameters = new TokenValidationParameters()
                {
                    ValidAudiences = validAudiences,
                    ValidIssuers = validIssuers,
                    ClockSkew = TokenValidationParameters.DefaultClockSkew,
                    IssuerSigningKeys = openIdConfig.SigningKeys
                };

                return tokenHandler.ValidateToken(token, validationParameters, out _);
            }
            catch (Exception e)
            {
                Trace.WriteLine($"Failed to validate Renraro token - {e.Message}");
                return null;
            }
        }
    }
}
