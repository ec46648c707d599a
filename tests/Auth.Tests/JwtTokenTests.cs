/*
 * Checks that tokens from the Renraro generator validate back into the matching claims identities,
 * and that expired tokens or tokens signed with another secret are refused. Each test builds its
 * generator and validator from separate Config instances. A token passes only when both sides
 * agree on secret, issuer and audience. An access token carries the user id and the admin role. An
 * MFA token carries the sign-in code id, which comes back as a string.
 */
using System.Collections.Generic;
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.IdentityModel.Tokens;
using Renraro.Authentication;
using Renraro.Model;
using Xunit;

namespace Renraro.Tests
{
    public class JwtTokenTests
    {
        /// <summary>
        /// Shared by generator and validator. The audience list names both the client API audience
        /// and the MFA audience that the tokens below are issued for.
        /// </summary>
        private class Config : IRenraroTokenConfiguration
        {
            public string SecretKey { get; set; } = "0123456789abcdef0123456789abcdef";
            public string Issuer => "Renraro.Test";
            public IEnumerable<string> ValidAudiences => new[] { "Renraro.Client.API", RenraroJwtTokenGenerator.MfaAudience };
        }

        private class User : ICommonUserInfo
        {
            public string UserId => "anna";
            public OrganizationUserInfo OrganizationUserInfo => null;
        }

        [Fact]
        public async Task IssuedTokensValidateIntoRenraroIdentities()
        {
            var generator = new RenraroJwtTokenGenerator(new Config());
            var validator = new JwtTokenValidator(new Config());

            var token = generator.CreateJwtToken(new User(), new UserTokenInfo { IsAdmin = true }, "Renraro.Client.API");
            // GetUserPrincipal's result must be cast to ClaimsPrincipal. Its Identity type decides
            // which Renraro accessors the asserts can use.
            var principal = (ClaimsPrincipal)JwtTokenValidator.GetUserPrincipal(await validator.ValidateToken(token.access_token));
            var identity = Assert.IsType<RenraroClaimsIdentity>(principal.Identity);
            Assert.Equal("anna", identity.Username);
            Assert.True(principal.IsInRole(RenraroClaimTypes.RoleAdministrator));
            Assert.Equal("anna", new Token(token.access_token).RenraroUsername);

            var mfa = generator.CreateMfaJwtToken(new User(), 42, isRenraroUser: true);
            var mfaIdentity = Assert.IsType<MultiFactorAuthenticationClaimsIdentity>(
                ((ClaimsPrincipal)JwtTokenValidator.GetUserPrincipal(await validator.ValidateToken(mfa.mfa_token))).Identity);
            Assert.Equal("42", mfaIdentity.SignInCodeValidId);
        }

        [Fact]
        public async Task ExpiredOrForeignTokensAreRefused()
        {
            // The trailing -1 yields a token that is already expired. The second token is signed
            // with a secret other than the validator's. Both must fail with the same exception
            // type.
            var expired = new RenraroJwtTokenGenerator(new Config()).CreateJwtToken(new User(), new UserTokenInfo(), "Renraro.Client.API", -1);
            var foreign = new RenraroJwtTokenGenerator(new Config { SecretKey = "another-key-of-32-characters-xxx" }).CreateJwtToken(new User(), new UserTokenInfo(), "Renraro.Client.API");
            var validator = new JwtTokenValidator(new Config());

            await Assert.ThrowsAsync<SecurityTokenValidationException>(() => validator.ValidateToken(expired.access_token));
            await Assert.ThrowsAsync<SecurityTokenValidationException>(() => validator.ValidateToken(foreign.access_token));
        }
    }
}
