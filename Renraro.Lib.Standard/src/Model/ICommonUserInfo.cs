namespace Renraro.Model
{
    /// <summary>
    /// The signed-in user as the token generator sees it.
    /// </summary>
    public interface ICommonUserInfo
    {
        string UserId { get; }

        /// <summary>Set for organization (supplier) users; null for Renraro users.</summary>
        OrganizationUserInfo OrganizationUserInfo { get; }
    }

    public class OrganizationUserInfo
    {
        public int Id { get; set; }
    }
}
