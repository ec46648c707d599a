using Renraro.Model;
using Newtonsoft.Json;
using System.Security.Claims;

namespace Renraro.Authentication
{
    /// <summary>
    /// Represents a cliams identity specifically for Renraro.
    /// </summary>
    public class RenraroClaimsIdentity : ClaimsIdentity
    {
        public RenraroClaimsIdentity(ClaimsIdentity identity) : base(identity)
        {
            // Roles are added as role claims only when the JSON is present and parses. Malformed
            // JSON throws from the constructor.
            var json = RenraroUserTokenInfo;
            if (!string.IsNullOrEmpty(json))
            {
                UserTokenInfo = JsonConvert.DeserializeObject<UserTokenInfo>(json);
                if (UserTokenInfo != null)
                {
                    if (UserTokenInfo.IsAdmin)
                    {
                        AddClaim(new Claim(ClaimsIdentity.DefaultRoleClaimType, RenraroClaimTypes.RoleAdministrator));
                    }

                    if (UserTokenInfo.IsSuper)
                    {
                        AddClaim(new Claim(ClaimsIdentity.DefaultRoleClaimType, RenraroClaimTypes.RoleSuperUser));
                    }
                }
            }
        }

        /// <summary>
        /// Gets the users token infomartion.
        /// </summary>
        public UserTokenInfo UserTokenInfo { get; private set; }

        /// <summary>
        /// Gets the username of the renraro user principal.
        /// </summary>
        public string Username
        {
            get
            {
                // Reads name-identifier rather than the name claim. The JWT handler normally maps
                // "sub" to this type on validation.
                return FindFirst("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/nameidentifier")?.Value;
            }
        }

        /// <summary>
        /// Gets the username of the renraro user claim.
        /// </summary>
        public string RenraroUsername
        {
            get
            {
                return FindFirst(RenraroClaimTypes.RenraroUser)?.Value;
            }
        }

        /// <summary>
        /// Gets the username of the organization user.
        /// </summary>
        public string OrganizationUsername
        {
            get
            {
                return FindFirst(RenraroClaimTypes.OrganizationUser)?.Value;
            }
        }

        /// <summary>
        /// Gets the serialized renraro user token info.
        /// </summary>
        public string RenraroUserTokenInfo
        {
            get
            {
                return FindFirst(RenraroClaimTypes.RenraroUserTokenInfo)?.Value;
            }
        }
    }
}
