namespace Renraro.Authentication
{
    /// <summary>
    /// Custom claim types for Renraro.
    /// </summary>
    public abstract class RenraroClaimTypes
    {
        /// <summary>
        /// The claim value for a Renraro Administrator.
        /// </summary>
        public const string RoleAdministrator = "Admin";

        /// <summary>
        /// The claim value for a Renraro Super User.
        /// </summary>
        public const string RoleSuperUser = "SuperUser";

        /// <summary>
        /// The cliam type for a Renraro User.
        /// </summary>
        public const string RenraroUser = "RenraroUser";

        /// <summary>
        /// The claim type for the serialized Renraro User Token Information.
        /// </summary>
        public const string RenraroUserTokenInfo = "RenraroUserTokenInfo";

        /// <summary>
        /// The claim type for an organization user.
        /// </summary>
        public const string OrganizationUser = "organizationUser";

        /// <summary>
        /// The claim type for an organization user Id.
        /// </summary>
        public const string OrganizationUserId = "organizationUserId";

        /// <summary>
        /// The claim type for a Renraro user who might / have sucessfully validated their username and password.
        /// </summary>
        public const string RenraroMfaSignInCodeId = "RenraroMultiFactorAuthentication";

        /// <summary>
        /// The short JWT claim name, used when the handler keeps the raw types.
        /// </summary>
        public const string Scopes = "scp";

        public const string ClientId = "client_id";
    }
}
