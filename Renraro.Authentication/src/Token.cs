using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;

namespace Renraro.Authentication
{
    /// <summary>
    /// Represents an authentication token.
    /// </summary>
    public class Token
    {
        private readonly JwtSecurityToken _securityToken;

        /// <summary>
        /// Initializes a new instance of the <see cref="Token"/>.
        /// </summary>
        /// <param name="accessToken">The access token.</param>
        public Token(string accessToken)
        {
            // ReadJwtToken parses without checking the signature or lifetime, so these values are
            // not verified.
            var tokenHandler = new JwtSecurityTokenHandler();
            _securityToken = tokenHandler.ReadJwtToken(accessToken);
        }

        /// <summary>
        /// Gets the username of the renraro user.
        /// </summary>
        public string RenraroUsername
        {
            get
            {
                return getClaimFromAccesToken("RenraroUser");
            }
        }

        /// <summary>
        /// Gets the username of the organization user.
        /// </summary>
        public string OrganizationUsername
        {
            get
            {
                return getClaimFromAccesToken("organizationUser");
            }
        }

        /// <summary>
        /// Gets a value determing whether the token is exprired.
        /// </summary>
        public bool Expired
        {
            get
            {
                // Compares against the current time with no clock skew, unlike validation, which
                // allows five minutes.
                return _securityToken.ValidTo < DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Gets the email of the user.
        /// </summary>
        public string Email
        {
            get
            {
                // fall back for azure ad login
                var email = getClaimFromAccesToken("upn");

                if (string.IsNullOrWhiteSpace(email))
                {
                    email = getClaimFromAccesToken("email");
                }

                return email?.ToLower();
            }
        }

        /// <summary>
        /// Gets the name of the user.
        /// </summary>
        public string Name
        {
            get
            {
                var name = getClaimFromAccesToken("name");
                if (string.IsNullOrWhiteSpace(name))
                {
                    name = getClaimFromAccesToken("unique_name");
                }

                return name;
            }
        }

        /// <summary>
        /// Gets a list of the roles the user has.
        /// </summary>
        public List<string> Roles
        {
            get
            {
                // Reads raw "role" claims only. Role claim types that were mapped elsewhere are
                // not seen.
                return getMultipleClaimsFromAccesToken("role");
            }
        }

        private string getClaimFromAccesToken(string claimToGet)
        {
            var claim = _securityToken.Claims.FirstOrDefault(claim => claim.Type == claimToGet);
            return claim?.Value;
        }

        private List<string> getMultipleClaimsFromAccesToken(string claimToGet)
        {
            var claims = _securityToken.Claims.Where(claim => claim.Type == claimToGet).Select(claim => claim.Value);
            return claims.ToList();
        }
    }
}
