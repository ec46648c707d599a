/*
 * Issues HMAC-SHA256-signed JWTs of four kinds: full access tokens with embedded token info, short
 * MFA tokens, supplier-portal tokens and ten-minute change-password tokens. Each public method
 * reads the current UTC time once from the injected TimeProvider, derives the expiry from it,
 * builds a claim list through the private helpers and passes it to createJWTSecurityToken, which
 * signs with the configured secret and issuer. The result is wrapped in a RenraroJwtToken holding
 * the serialized token, its expiry time and its lifetime in seconds.
 * JwtTokenValidator.GetUserPrincipal compares against the audience constants defined here.
 */
using Renraro.Lib.Exceptions;
using Renraro.Model;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;

namespace Renraro.Authentication
{
    /// <summary>
    /// Responsible for generating JWT tokens.
    /// </summary>
    public class RenraroJwtTokenGenerator : IRenraroJwtTokenGenerator
    {
        public const string RenraroApiIssuer = "Renraro.APIService";

        public const string RenraroClientApiIssuer = "Renraro.Client.API";

        /// <summary>
        /// Equal to the issuer string, so a token for this audience carries the same value in iss
        /// and aud.
        /// </summary>
        public const string RenraroApiAudience = RenraroApiIssuer;

        public const string RenraroClientApiAudience = "Renraro.Client.API";

        /// <summary>
        /// The audience of every supplier token, whichever claim shape the user gets.
        /// </summary>
        public const string SupplierPortalAudience = "Renraro.Client.API.Supplier";

        /// <summary>
        /// GetUserPrincipal compares a token's aud against this value to choose the MFA identity,
        /// so changing it changes how MFA tokens are read.
        /// </summary>
        public const string MfaAudience = "Renraro.Web.Client.MultiFactorAuthentication";

        public const string ChangePasswordAudience = "Renraro.Web.Client.ChangePassword";


        /// <summary>
        /// Source of the issue time; the public constructor supplies the system clock, and the
        /// internal one accepts any clock, which makes expiry values reproducible.
        /// </summary>
        private readonly TimeProvider _timeProvider;
        private readonly IRenraroTokenConfiguration _configuration;

        /// <summary>
        /// Initializes a new instance of the <see cref="RenraroJwtTokenGenerator"/> class.
        /// </summary>
        /// <param name="tokenGeneratorConfiguration">The RenraroJwtToken generator configuration.</param>
        public RenraroJwtTokenGenerator(IRenraroTokenConfiguration tokenGeneratorConfiguration)
            : this(tokenGeneratorConfiguration, TimeProvider.System) 
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RenraroJwtTokenGenerator"/> class.
        /// </summary>
        /// <param name="configuration">The RenraroJwtToken generator configuration.</param>
        internal RenraroJwtTokenGenerator(IRenraroTokenConfiguration configuration, TimeProvider timeProvider)
        {
            ArgumentValidation.ThrowIfNull(configuration, nameof(configuration));
            ArgumentValidation.ThrowIfNull(configuration, nameof(configuration));

            _configuration = configuration;
            _timeProvider = timeProvider;
        }

        /// <summary>
        /// Creates a JWT access RenraroJwtToken for the specified user.
        /// </summary>
        /// <param name="userInfo">The user credential.</param>
        /// <param name="userTokenInfo">The token info for the user.</param>        
        /// <param name="tokenExpiresInHours">The token expires in hours, default is 10 hours.</param>
        /// <returns>The access token.</returns>
        [SuppressMessage("Design", "CA1062:Validate arguments of public methods", Justification = "Already validated")]
        public RenraroJwtToken CreateJwtToken(ICommonUserInfo userInfo, UserTokenInfo userTokenInfo, string audience, int tokenExpiresInHours = 10)
        {
            // Both objects are required; audience is not checked and goes into aud as given.
            ArgumentValidation.ThrowIfNull(userInfo, nameof(userInfo));
            ArgumentValidation.ThrowIfNull(userTokenInfo, nameof(userTokenInfo));

            // Issue time and expiry come from one clock read, so expires_in is exact: with the
            // default 10 hours it is 36000. A zero or negative hour count yields a token that is
            // already expired when issued.
            var issuedAt = _timeProvider.GetUtcNow();
            var expiresAt = issuedAt.AddHours(tokenExpiresInHours);
            var token = createJwtSecurityToken(userInfo, audience, issuedAt, expiresAt, userTokenInfo);

            // WriteToken signs and serializes here; the compact string is what goes into
            // access_token.
            var accessToken = new JwtSecurityTokenHandler().WriteToken(token);

            return new RenraroJwtToken
            {
                access_token = accessToken,
                expiry_date = expiresAt.DateTime,
                expires_in = (int)(expiresAt - issuedAt).TotalSeconds
            };
        }

        /// <summary>
        /// Creates a Multi-Factor Authentication JWT access RenraroJwtToken for the specified user.
        /// </summary>
        /// <param name="userInfo">The user credential.</param>
        /// <param name="signInCodeId">The id of the sign in code.</param>        
        /// <param name="tokenExpiresInHours">The token expires in hours, default is 1 hour.</param>
        /// <returns>The access token.</returns>
        [SuppressMessage("Design", "CA1062:Validate arguments of public methods", Justification = "Already validated")]
        public RenraroJwtToken CreateMfaJwtToken(ICommonUserInfo userInfo, int signInCodeId, bool isRenraroUser, int tokenExpiresInHours = 1)
        {
            ArgumentValidation.ThrowIfNull(userInfo, nameof(userInfo));

            var issuedAt = _timeProvider.GetUtcNow();
            var expiresAt = issuedAt.AddHours(tokenExpiresInHours);
            var token = createMfaJwtSecurityToken(userInfo, issuedAt, expiresAt, signInCodeId, isRenraroUser);

            var accessToken = new JwtSecurityTokenHandler().WriteToken(token);

            // The token goes into mfa_token and access_token stays null, so callers must read the
            // MFA field; with the default one hour, expires_in is 3600.
            return new RenraroJwtToken
            {
                mfa_token = accessToken,
                expiry_date = expiresAt.DateTime,
                expires_in = (int)(expiresAt - issuedAt).TotalSeconds
            };
        }

        /// <summary>
        /// Creates a JWT access RenraroJwtToken for the specified external supplier user.
        /// </summary>
        /// <param name="userInfo">The user credential.</param> 
        /// <param name="isRenraroUser">Indicates if the user is an internal renraro user.</param>
        /// <param name="tokenExpiresInHours">The token expires in hours, default is 10 hours.</param>
        /// <returns>The access token.</returns>
        [SuppressMessage("Design", "CA1062:Validate arguments of public methods", Justification = "Already validated")]
        public RenraroJwtToken CreateSupplierJwtToken(ICommonUserInfo userInfo, bool isRenraroUser = false, int tokenExpiresInHours = 10)
        {
            // When isRenraroUser is false, the user's OrganizationUserInfo must be set, because
            // its Id is read for the organization-user id claim.
            ArgumentValidation.ThrowIfNull(userInfo, nameof(userInfo));

            var issuedAt = _timeProvider.GetUtcNow();
            var expiresAt = issuedAt.AddHours(tokenExpiresInHours);
            // Suppliers get organization-user claims unless isRenraroUser is set, in which case
            // they get Renraro claims without token info.
            var token = createSupplierJwtSecurityToken(userInfo, issuedAt, expiresAt, isRenraroUser);

            var accessToken = new JwtSecurityTokenHandler().WriteToken(token);

            return new RenraroJwtToken
            {
                access_token = accessToken,
                expiry_date = expiresAt.DateTime,
                expires_in = (int)(expiresAt - issuedAt).TotalSeconds
            };
        }

        /// <summary>
        /// Creates a token specifically for changing the user password.
        /// </summary>
        /// <param name="userId">The user id of the user.</param>
        /// <returns>The token.</returns>
        [SuppressMessage("Design", "CA1062:Validate arguments of public methods", Justification = "Already validated")]
        public RenraroJwtToken CreateChangePasswordToken(string userId)
        {
            ArgumentValidation.ThrowIfNullOrWhitespace(userId, nameof(userId));

            var issuedAt = _timeProvider.GetUtcNow();
            // The lifetime is fixed at ten minutes, so expires_in is always 600.
            var expiresAt = issuedAt.AddMinutes(10);
            // Only the base claims are used, with no Renraro user, organization or token-info
            // claim, so the subject is the sole user marker.
            var claims = getDefaultClaims(userId, issuedAt, expiresAt);

            var token = createJWTSecurityToken(_configuration.SecretKey, _configuration.Issuer, ChangePasswordAudience, claims);

            return new RenraroJwtToken
            {
                access_token = new JwtSecurityTokenHandler().WriteToken(token),
                expiry_date = expiresAt.DateTime,
                expires_in = (int)(expiresAt - issuedAt).TotalSeconds
            };
        }

        /// <summary>
        /// Full access token: the base claims plus the Renraro user claim and, when given, the
        /// serialized token info, under the caller's audience.
        /// </summary>
        internal JwtSecurityToken createJwtSecurityToken(ICommonUserInfo userInfo, string audience, DateTimeOffset issuedAt, DateTimeOffset expiresAt, UserTokenInfo userTokenInfo)
        {
            var claims = getDefaultClaimsForRenraro(userInfo, issuedAt, userTokenInfo, expiresAt);
            return createJWTSecurityToken(_configuration.SecretKey, _configuration.Issuer, audience, claims);
        }

        internal JwtSecurityToken createMfaJwtSecurityToken(ICommonUserInfo userInfo, DateTimeOffset issuedAt, DateTimeOffset expiresAt, int signInCodeId, bool isRenraroUser)
        {
            var claims = getDefaultClaims(userInfo, issuedAt, expiresAt, isRenraroUser);
            // The sign-in code id is stored as its decimal string, so 42 becomes "42", under the
            // claim type that MultiFactorAuthenticationClaimsIdentity reads back as
            // SignInCodeValidId.
            claims.Add(new Claim(RenraroClaimTypes.RenraroMfaSignInCodeId, signInCodeId.ToString()));

            return createJWTSecurityToken(_configuration.SecretKey, _configuration.Issuer, MfaAudience, claims);
        }

        internal JwtSecurityToken createSupplierJwtSecurityToken(ICommonUserInfo userInfo, DateTimeOffset issuedAt, DateTimeOffset expiresAt, bool isRenraroUser)
        {
            var claims = getDefaultClaims(userInfo, issuedAt, expiresAt, isRenraroUser);
            return createJWTSecurityToken(_configuration.SecretKey, _configuration.Issuer, SupplierPortalAudience, claims);
        }

        /// <summary>
        /// Chooses the claim shape: Renraro claims without token info, which means no roles later,
        /// or organization-user claims.
        /// </summary>
        private static List<Claim> getDefaultClaims(ICommonUserInfo userInfo, DateTimeOffset issuedAt, DateTimeOffset expiresAt, bool isRenraroUser)
        {
            if (isRenraroUser)
            {
                return getDefaultClaimsForRenraro(userInfo, issuedAt, null, expiresAt);
            }

            return getDefaultClaimsForOrganizationUser(userInfo, issuedAt,  expiresAt);
        }

        private static JwtSecurityToken createJWTSecurityToken(string secretKey, string issuer, string audience, IEnumerable<Claim> claims)
        {
            // The secret becomes key bytes through ASCII, matching JwtTokenValidator, which
            // validates with the same encoding, issuer and HMAC-SHA256 key.
            var securityKey = new Microsoft.IdentityModel.Tokens.SymmetricSecurityKey(Encoding.ASCII.GetBytes(secretKey));
            var credentials = new Microsoft.IdentityModel.Tokens.SigningCredentials(securityKey, SecurityAlgorithms.HmacSha256);

            // No separate notBefore or expires value is passed, so the token's lifetime rests only
            // on the nbf and exp claims in the list.
            return new JwtSecurityToken(issuer, audience, claims, null, null, credentials);
        }

        private static List<Claim> getDefaultClaims(string userId, DateTimeOffset issuedAt, DateTimeOffset expiresAt)
        {
            // Base claims for every token: subject and name are both the user id, jti is a fresh
            // GUID per token, and iat, nbf and exp are Unix seconds. Example: issued at 1700000000
            // with 10 hours, nbf is 1700000000 and exp is 1700036000.
            return new List<Claim>
            {
                new Claim("sub", userId),
                new Claim("jti", Guid.NewGuid().ToString()),
                // Ticks to the nearest second
                new Claim("iat", issuedAt.ToUnixTimeSeconds().ToString(), "http://www.w3.org/2001/XMLSchema#integer64"),
                new Claim("nbf", issuedAt.ToUnixTimeSeconds().ToString(), "http://www.w3.org/2001/XMLSchema#integer64"),
                new Claim("exp", expiresAt.ToUnixTimeSeconds().ToString(), "http://www.w3.org/2001/XMLSchema#integer64"),
                new Claim("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name", userId)
            };
        }

        private static List<Claim> getDefaultClaimsForRenraro(ICommonUserInfo commonUserInfo, DateTimeOffset issuedAt, UserTokenInfo userTokenInfo, DateTimeOffset expiresAt)
        {
            var claims = getDefaultClaims(commonUserInfo.UserId, issuedAt, expiresAt);
            // Token info is embedded as JSON. RenraroClaimsIdentity deserializes it back to add
            // roles, so the property names must stay compatible.
            claims.Add(new Claim(RenraroClaimTypes.RenraroUser, commonUserInfo.UserId));
            
            // Token info is optional. The MFA and supplier paths pass null for Renraro users, so
            // their tokens carry no info claim and RenraroClaimsIdentity adds no administrator or
            // super-user role.
            if (userTokenInfo != null)
            {
                var serialized = JsonConvert.SerializeObject(userTokenInfo);
                claims.Add(new Claim(RenraroClaimTypes.RenraroUserTokenInfo, serialized));
            }
            
            return claims;
        }

        private static List<Claim> getDefaultClaimsForOrganizationUser(ICommonUserInfo commonUserInfo, DateTimeOffset issuedAt, DateTimeOffset expiresAt)
        {
            var claims = getDefaultClaims(commonUserInfo.UserId, issuedAt, expiresAt);
            claims.Add(new Claim(RenraroClaimTypes.OrganizationUser, commonUserInfo.UserId));
            // Dereferences OrganizationUserInfo, so a user without it throws
            // NullReferenceException here; the Id is stored in its string form.
            claims.Add(new Claim(RenraroClaimTypes.OrganizationUserId, commonUserInfo.OrganizationUserInfo.Id.ToString()));

            return claims;
        }
    }
}
