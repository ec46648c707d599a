/*
 * Models a supplier portal user and builds the organization user id. CreateOrganizationUser fills
 * every property except Id and ActivationGuid, which stay null. On the way it renames three
 * inputs: Username goes to UserId, UserIdentity to OrgUserId and LoginStatus to Status. All
 * properties have public setters, so values can still change after creation.
 */
using System;

namespace Renraro.Model
{
    public enum PortalRole
    {
        SupplierPortalUser
    }

    public enum OrganizationUserStatus
    {
        Active
    }

    public enum UserInterfaceLanguage
    {
        English
    }

    /// <summary>
    /// A user of an organization on the supplier portal.
    /// </summary>
    public class OrganizationUser
    {
        public int? Id { get; set; }
        public int? RefUserId { get; set; }
        public bool IsActive { get; set; }
        public string Password { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// The user's login name.
        /// </summary>
        public string UserId { get; set; }
        /// <summary>
        /// The organization user id, as built by Util.ConstructOrganizationUserId.
        /// </summary>
        public string OrgUserId { get; set; }
        public PortalRole Role { get; set; }
        public OrganizationUserStatus Status { get; set; }
        public Guid SessionId { get; set; }
        public Guid? ActivationGuid { get; set; }
        public DateTime? BlockEnd { get; set; }
        public int? RefOrganizationId { get; set; }
        public string OrganizationName { get; set; }
        public UserInterfaceLanguage UserInterfaceLanguage { get; set; }
        public string InterfaceCulture { get; set; }

        /// <summary>
        /// Username, Password, Name, Email and UserIdentity are all strings, so swapping two of
        /// these arguments still compiles and puts the values into the wrong properties.
        /// </summary>
        public static OrganizationUser CreateOrganizationUser(int? RefUserId, bool IsActive, string Username, string Password, string Name, string Email,
            string UserIdentity, PortalRole Role, OrganizationUserStatus LoginStatus, Guid SessionId, DateTime? BlockEnd, int? RefOrganizationId,
            string OrganizationName, UserInterfaceLanguage UserInterfaceLanguage, string InterfaceCulture)
        {
            return new OrganizationUser
            {
                RefUserId = RefUserId, IsActive = IsActive, Password = Password, Name = Name, Email = Email,
                UserId = Username, OrgUserId = UserIdentity, Role = Role, Status = LoginStatus, SessionId = SessionId, BlockEnd = BlockEnd,
                RefOrganizationId = RefOrganizationId, OrganizationName = OrganizationName,
                UserInterfaceLanguage = UserInterfaceLanguage, InterfaceCulture = InterfaceCulture
            };
        }
    }

    public static class Util
    {
        /// <summary>
        /// The organization abbreviation and the user name joined by a backslash, e.g. "Acme\JDoe".
        /// </summary>
        public static string ConstructOrganizationUserId(string abbreviation, string userName)
        {
            // The literal is a single backslash. String concatenation treats null as empty, so a
            // null abbreviation with user name jdoe gives \jdoe, and two nulls give a lone
            // backslash.
            return abbreviation + "\\" + userName;
        }
    }
}
