/*
 * Declares the abstract contract a concrete authenticator must fill in: interactive and silent
 * sign-in, access-token and prefix accessors, and asynchronous listing, creation and deletion of
 * groups, users and accounts. No behaviour is defined here, so every rule comes from the subclass.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Renraro.Authentication {
    public abstract class Authenticate {

        /// <summary>
        /// Callers that omit switchAccount pass false.
        /// </summary>
        public abstract Task Login(bool switchAccount = false);
        /// <summary>
        /// Unlike Login, this reports its outcome as a bool.
        /// </summary>
        public abstract Task<bool> LoginSilent();
        public abstract string AccessToken();
        public abstract string LanguagePrefix();
        public abstract string GroupPrefix();
        public abstract void setAccessToken(string value);

        public abstract Task<List<Group>> GetRenraroGroupsForCurrentUserAsync();
        public abstract Task<List<Group>> GetLanguageGroupsForCurrentUserAsync();
        public abstract Task<List<Group>> GetRenraroGroupsAsync();
        public abstract Task<List<Group>> GetLanguageGroupsAsync();
        public abstract Task<List<User>> GetUsersAsync();
        public abstract Task<List<User>> GetMembersOfGroupAsync(string groupName);
        public abstract Task CreateRenraroGroupAsync(string groupName);
        /// <summary>
        /// Callers that omit editor pass true.
        /// </summary>
        public abstract Task CreateLanguageGroupAsync(string groupName, bool editor = true);
        public abstract Task DeleteRenraroGroupAsync(string groupName);
        /// <summary>
        /// Plural forms take lists of names, alongside the single-name methods above.
        /// </summary>
        public abstract Task CreateRenraroGroupsAsync(List<string> groupNames);
        public abstract Task CreateLanguageGroupsAsync(List<string> languages);
        public abstract Task DeleteRenraroGroupsAsync(List<string> groupNames);
        public abstract Task RemoveAccountsAsync();

    }

}
