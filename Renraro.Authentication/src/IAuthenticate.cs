/*
 * Contract for interactive and silent sign-in, the current access token, and two name prefixes. It
 * also covers queries of groups (for the current user or for all users), users and group members,
 * and the creation and deletion of groups one at a time or in lists. RemoveAccountsAsync completes
 * the contract.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Renraro.Authentication
{
    /// <summary>
    /// Sign-in provider with group and user administration (implemented by <see cref="Azure"/> and <see cref="Windows"/>).
    /// </summary>
    public interface IAuthenticate
    {
        Task Login(bool switchAccount = false);
        Task<bool> LoginSilent();
        string AccessToken { get; }
        string LanguagePrefix();
        string GroupPrefix();

        Task<List<GroupForAuthentication>> GetRenraroGroupsForCurrentUserAsync();
        Task<List<GroupForAuthentication>> GetLanguageGroupsForCurrentUserAsync();
        Task<List<GroupForAuthentication>> GetRenraroGroupsAsync();
        Task<List<GroupForAuthentication>> GetLanguageGroupsAsync();
        Task<List<UserForAuthentication>> GetUsersAsync();
        Task<List<UserForAuthentication>> GetMembersOfGroupAsync(string groupName);
        Task CreateRenraroGroupAsync(string groupName);
        /// <summary>
        /// A caller that omits editor passes true.
        /// </summary>
        Task CreateLanguageGroupAsync(string groupName, bool editor = true);
        Task DeleteRenraroGroupAsync(string groupName);
        Task CreateRenraroGroupsAsync(List<string> groupNames);
        Task CreateLanguageGroupsAsync(List<string> languages);
        Task DeleteRenraroGroupsAsync(List<string> groupNames);
        Task RemoveAccountsAsync();
    }
}
