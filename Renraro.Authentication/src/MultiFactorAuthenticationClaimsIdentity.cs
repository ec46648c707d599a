using System.Security.Claims;

namespace Renraro.Authentication
{
    /// <summary>
    /// Represents a claims principal specifically for Multi-Factor Authentication.
    /// </summary>
    public class MultiFactorAuthenticationClaimsIdentity : ClaimsIdentity
    {
        /// <summary>
        /// Its value must equal RenraroClaimTypes.RenraroMfaSignInCodeId, since the token is
        /// written with that constant.
        /// </summary>
        public const string RenraroMfaSignInCodeIdClaimType = "RenraroMultiFactorAuthentication";

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiFactorAuthenticationClaimsIdentity"/> class.
        /// </summary>
        /// <param name="identity">The identity containing the claims</param>
        public MultiFactorAuthenticationClaimsIdentity(ClaimsIdentity identity) : base(identity)
        {
        }

        /// <summary>
        /// Gets the username of the mult-factor identity.
        /// </summary>
        public string Username
        {
            get
            {
                // Reads the default name claim, which the generator sets to the user id.
                return FindFirst(ClaimsIdentity.DefaultNameClaimType)?.Value;
            }
        }

        /// <summary>
        /// Gets the signInCodeId of the multi-factor identity.
        /// </summary>
        public string SignInCodeValidId
        {
            get
            {
                return FindFirst(RenraroMfaSignInCodeIdClaimType)?.Value;
            }
        }
    }
}
