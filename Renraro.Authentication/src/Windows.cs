/*
 * Implements the authentication interface for a Windows domain. MSAL, pointed at an ADFS
 * authority, gets and caches user tokens, while one LDAP DirectoryEntry bound with admin
 * credentials creates, lists and deletes groups under an "ou=Renraro" container. The constructor
 * calls buildApp, which sets app and directoryEntry; every other method relies on these. The
 * constructor's prefix yields two group-name prefixes that share the one container, and listings
 * split groups by prefix. The current user's groups come from the access token's roles, while
 * users and group members come from PrincipalContext queries.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Microsoft.Identity.Client;


namespace Renraro.Authentication
{
    /// <summary>
    /// Async methods run the blocking directory calls inside Task.Run. Batch methods await each
    /// item in turn, so the writes of one batch never overlap.
    /// </summary>
    public class Windows : IAuthenticate
    {
        private string domain;

        private string federationUrl;

        private string clientID;

        private string adminUser;

        private string adminPassword;

        /// <summary>
        /// Built as prefix + "_group_". With prefix "rr", CreateRenraroGroupAsync("admins") creates
        /// the group "rr_group_admins".
        /// </summary>
        private string groupPrefix;

        /// <summary>
        /// Built as prefix + "_language_". With prefix "rr", an editor group for "fr" becomes
        /// "rr_language_fr_editor"; it differs from groupPrefix after "rr_", so the prefix filters
        /// never match each other's groups.
        /// </summary>
        private string languagePrefix;

        private DirectoryEntry directoryEntry;

        /// <summary>
        /// Read by AccessToken only while authenticationResult is null.
        /// </summary>
        private string accessToken;

        /// <summary>
        /// Set by Login and LoginSilent; it takes priority over accessToken until setAccessToken
        /// clears it.
        /// </summary>
        private AuthenticationResult authenticationResult;

        private string[] scopes =
        {
            "http://localhost:80/openid",

            "http://localhost:80/allatclaims"
        };

        private readonly string redirectUri = "http://localhost:80";

        private IPublicClientApplication app;

        public Windows(string domain, string federationUrl, string clientID, string adminUser, string adminPassword, string prefix)
        {
            this.domain = domain;
            this.federationUrl = federationUrl;
            this.clientID = clientID;
            this.adminUser = adminUser;
            this.adminPassword = adminPassword;
            groupPrefix = prefix + "_group_";
            languagePrefix = prefix + "_language_";


            // Must come after the assignments above, because buildApp reads clientID,
            // federationUrl, domain and both admin credentials.
            buildApp();
        }

        private void buildApp()
        {
            // The authority is federationUrl with "adfs" appended directly, so federationUrl must
            // end in "/". The true argument turns on authority validation.
            app = PublicClientApplicationBuilder.Create(clientID).WithAdfsAuthority(federationUrl + "adfs", true).WithRedirectUri(redirectUri).Build();
            string path = "LDAP://" + domain + ":389";

            // Only the path and credentials are stored here; the bind is first tried at the
            // RefreshCache calls, which is where a failure surfaces.
            directoryEntry = new DirectoryEntry(path, adminUser, adminPassword, AuthenticationTypes.Secure);

            // Runs after Build so the client's user token cache exists; GetAccountsAsync in Login,
            // LoginSilent and RemoveAccountsAsync reads accounts from that cache.
            CacheService.EnableSerialization(app.UserTokenCache);
        }

        public string AccessToken
        {
            // Returns the token of the last successful Login or LoginSilent, or else the token
            // given to setAccessToken.
            get { return authenticationResult != null ? authenticationResult.AccessToken : accessToken; }
        }

        /// <summary>
        /// Clearing authenticationResult makes AccessToken return this value until the next Login
        /// or LoginSilent succeeds.
        /// </summary>
        public void setAccessToken(string value)
        {
            accessToken = value;
            authenticationResult = null;
        }

        public async Task CreateLanguageGroupAsync(string groupName, bool editor = true)
        {
            await Task.Run(() =>
               {
                   string role = editor ? "editor" : "reader";
                   createGroup(languagePrefix + groupName + "_" + role);
               });
        }

        /// <summary>
        /// Creates an editor group and then a reader group for each language. The nonLocalizable
        /// group is then created synchronously on the calling thread, so it is created even for an
        /// empty list.
        /// </summary>
        public async Task CreateLanguageGroupsAsync(List<string> languages)
        {
            foreach (string language in languages)
            {
                await CreateLanguageGroupAsync(language, true);
                await CreateLanguageGroupAsync(language, false);
            }
            // This is an unlocalizable group
            createGroup(languagePrefix + "nonLocalizable");
        }

        public async Task CreateRenraroGroupAsync(string groupName)
        {
            await Task.Run(() =>
            {
                createGroup(groupPrefix + groupName);
            });
        }

        public async Task CreateRenraroGroupsAsync(List<string> groupNames)
        {
            foreach (string groupName in groupNames)
            {
                await CreateRenraroGroupAsync(groupName);
            }
        }

        /// <summary>
        /// Reads AccessToken through getAllGroupsForCurrentUser, so it needs an earlier login or
        /// setAccessToken.
        /// </summary>
        public async Task<List<GroupForAuthentication>> GetLanguageGroupsForCurrentUserAsync()
        {
            return await Task.Run(() =>
            {
                return getAllGroupsForCurrentUser().FindAll(group =>
                {
                    return group.Name.StartsWith(languagePrefix);
                });
            });
        }

        public async Task<List<GroupForAuthentication>> GetRenraroGroupsForCurrentUserAsync()
        {
            return await Task.Run(() =>
            {
                return getAllGroupsForCurrentUser().FindAll(group =>
                {
                    return group.Name.StartsWith(groupPrefix);
                });
            });
        }

        /// <summary>
        /// Tries a silent token for the last cached account first and falls back to the interactive
        /// flow only on MsalUiRequiredException; other exceptions propagate.
        /// </summary>
        public async Task Login(bool switchAccount = false)
        {
            var accounts = await app.GetAccountsAsync();

            // The prompt applies only to the interactive branch. With switchAccount set, a cached
            // token that is still valid is returned without showing the account picker.
            Prompt promptType = switchAccount ? Prompt.SelectAccount : Prompt.NoPrompt;

            try
            {
                authenticationResult = await app.AcquireTokenSilent(scopes, accounts.LastOrDefault()).ExecuteAsync();
            }
            catch (MsalUiRequiredException)
            {
                authenticationResult = await app.AcquireTokenInteractive(scopes).WithAccount(accounts.LastOrDefault()).WithPrompt(promptType).ExecuteAsync();
            }
        }

        /// <summary>
        /// Any exception yields false and leaves authenticationResult as it was.
        /// </summary>
        public async Task<bool> LoginSilent()
        {
            var accounts = await app.GetAccountsAsync();

            try
            {
                authenticationResult = await app.AcquireTokenSilent(scopes, accounts.LastOrDefault()).ExecuteAsync();
                return true;
            }
            catch
            {
                return false;
            }
        }

        public async Task RemoveAccountsAsync()
        {
            var accounts = await app.GetAccountsAsync();
            // Removes only the last cached account, the same one that Login and LoginSilent use.
            await app.RemoveAsync(accounts.LastOrDefault());
        }

        private List<GroupForAuthentication> getAllGroupsForCurrentUser()
        {
            // Each entry in token.Roles becomes one group, with no filtering; callers apply the
            // prefix filter.
            Token token = new Token(AccessToken);
            List<GroupForAuthentication> groups = new List<GroupForAuthentication>();
            foreach (string role in token.Roles)
            {
                groups.Add(new GroupForAuthentication(role));
            }
            return groups;
        }

        /// <summary>
        /// Ensures that the container exists and then creates the group only if a lookup fails; an
        /// existing group is left untouched, so repeated calls do nothing.
        /// </summary>
        private void createGroup(string groupName)
        {
            try
            {
                // When the bind or credentials fail, this is reported as missing admin rights.
                directoryEntry.RefreshCache();
            }
            catch
            {
                throw new AccountIsMissingAdminRightsException();
            }

            DirectoryEntry organisationalUnit;
            try
            {
                // Find throws DirectoryServicesCOMException when the child is missing. The
                // container is then created and committed, since groups cannot be added under an
                // uncommitted entry.
                organisationalUnit = directoryEntry.Children.Find("ou=Renraro");
            }
            catch (DirectoryServicesCOMException)
            {
                organisationalUnit = directoryEntry.Children.Add("ou=Renraro", "organizationalUnit");
                organisationalUnit.CommitChanges();
            }

            try
            {
                // The found entry is discarded; the lookup serves only as an existence check.
                DirectoryEntry group = organisationalUnit.Children.Find("CN=" + groupName);
            }
            catch (DirectoryServicesCOMException)
            {
                createGroupAfterCheck(groupName, organisationalUnit);
            }
            catch (COMException)
            {
                // Reached for COM errors other than DirectoryServicesCOMException, which derives
                // from COMException and is caught first. Both paths attempt creation.
                createGroupAfterCheck(groupName, organisationalUnit);
            }

        }

        /// <summary>
        /// Sets CN, displayName and sAMAccountName all to groupName. Any failure, including at
        /// commit, becomes UserIsCreatedInAnotherOrganizationUnitException; because sAMAccountName
        /// must be unique in the domain, a same-named object elsewhere makes the commit fail.
        /// createGroup ignores the returned entry.
        /// </summary>
        private static DirectoryEntry createGroupAfterCheck(string groupName, DirectoryEntry organizationalUnit)
        {
            DirectoryEntry group;
            try
            {
                group = organizationalUnit.Children.Add("CN=" + groupName, "group");
                group.Properties["displayName"].Add(groupName);
                group.Properties["description"].Add("Group created from Renraro");
                group.Properties["sAMAccountName"].Add(groupName);
                group.CommitChanges();
            }
            catch (System.Exception)
            {
                throw new UserIsCreatedInAnotherOrganizationUnitException();
            }
            return group;
        }


        public async Task<List<GroupForAuthentication>> GetRenraroGroupsAsync()
        {
            return await Task.Run(() =>
            {
                return getAllGroupsWithPrefix(groupPrefix);
            });
        }

        /// <summary>
        /// Collects the cn of every child of the container and then keeps the names that start with
        /// prefix. A missing container yields an empty list rather than an error.
        /// </summary>
        private List<GroupForAuthentication> getAllGroupsWithPrefix(string prefix)
        {
            List<GroupForAuthentication> groups = new List<GroupForAuthentication>();

            try
            {
                directoryEntry.RefreshCache();
            }
            catch
            {
                throw new AccountIsMissingAdminRightsException();
            }
            try
            {
                foreach (DirectoryEntry group in directoryEntry.Children.Find("ou=Renraro").Children)
                {
                    if (group.Properties["cn"] != null)
                    {
                        groups.Add(new GroupForAuthentication(group.Properties["cn"].Value.ToString()));
                    }
                }
            }
            catch (DirectoryServicesCOMException)
            {
                //No groups yet
            }
            return groups.FindAll(group =>
            {
                return group.Name.StartsWith(prefix);
            });
        }


        public async Task<List<GroupForAuthentication>> GetLanguageGroupsAsync()
        {
            return await Task.Run(() =>
            {
                return getAllGroupsWithPrefix(languagePrefix);
            });
        }

        /// <summary>
        /// Takes the full CN with no prefix added, unlike CreateRenraroGroupAsync, so callers pass
        /// names as returned by GetRenraroGroupsAsync. DeleteTree removes the group together with
        /// any child entries.
        /// </summary>
        public async Task DeleteRenraroGroupAsync(string groupName)
        {
            await Task.Run(() =>
            {
                try
                {
                    directoryEntry.RefreshCache();
                }
                catch
                {
                    throw new AccountIsMissingAdminRightsException();
                }
                DirectoryEntry organizationalUnit;
                try
                {
                    organizationalUnit = directoryEntry.Children.Find("ou=Renraro");
                }
                catch (DirectoryServicesCOMException)
                {
                    // A missing container is reported as a failed delete, not as an empty result.
                    throw new CouldNotDeleteGroupException("Unable to find organization unit");
                }


                try
                {
                    DirectoryEntry group = organizationalUnit.Children.Find("CN=" + groupName);
                    group.DeleteTree();
                    group.CommitChanges();
                }
                catch (DirectoryServicesCOMException)
                {
                    throw new CouldNotDeleteGroupException("Unable to find group");
                }
            });


        }

        public async Task DeleteRenraroGroupsAsync(List<string> groupNames)
        {
            foreach (string groupName in groupNames)
            {
                // Stops at the first failure; groups deleted before it stay deleted.
                await DeleteRenraroGroupAsync(groupName);
            }
        }

        public async Task<List<UserForAuthentication>> GetUsersAsync()
        {
            return await Task.Run(() =>
            {
                return GetAllUsers(directoryEntry);
            });
        }

        /// <summary>
        /// Get all users as a result list
        /// </summary>
        private List<UserForAuthentication> GetAllUsers(DirectoryEntry entry)
        {
            List<UserForAuthentication> users = new List<UserForAuthentication>();
            // Opens a separate domain context with the admin credentials; it and the searcher are
            // disposed after enumeration.
            using (PrincipalContext ctx = new PrincipalContext(ContextType.Domain, domain, adminUser, adminPassword))
            {
                using (var searcher = new PrincipalSearcher(new UserPrincipal(ctx)))
                {
                    foreach (UserPrincipal result in searcher.FindAll())
                    {
                        // Enabled is a nullable bool. Comparing it with false keeps enabled
                        // accounts and accounts with unknown state, and drops only those
                        // explicitly disabled.
                        if (result.Enabled != false)
                        {
                            users.Add(new UserForAuthentication(result.EmployeeId, result.UserPrincipalName, result.EmailAddress));
                        }
                    }
                }
            }
            return users;
        }

        public async Task<List<UserForAuthentication>> GetMembersOfGroupAsync(string groupName)
        {
            // The set holds the groups on the current recursion path, compared case-insensitively,
            // so "Admins" and "admins" count as the same group.
            return await getMembersOfGroupAsync(groupName, new HashSet<string>(StringComparer.OrdinalIgnoreCase));
        }

        private async Task<List<UserForAuthentication>> getMembersOfGroupAsync(string groupName, HashSet<string> groupsOnPath)
        {
            List<UserForAuthentication> result = new List<UserForAuthentication>();
            // Add returns false when the group is already on the path, which stops a cycle. For
            // example, A contains B and B contains A: A expands B, and B's attempt to expand A
            // returns an empty list.
            if (!groupsOnPath.Add(groupName))
            {
                return result;
            }

            using (PrincipalContext context = new PrincipalContext(ContextType.Domain, domain, adminUser, adminPassword))
            {
                GroupPrincipal group = GroupPrincipal.FindByIdentity(context, groupName);
                // An unknown name, including a non-user member that is not a group, yields an
                // empty list.
                if (group != null)
                {
                    foreach (Principal member in group.GetMembers())
                    {
                        if (member.StructuralObjectClass == "user")
                        {
                            UserPrincipal user = member as UserPrincipal;
                            if (user != null)
                            {
                                result.Add(new UserForAuthentication(user.EmployeeId, user.UserPrincipalName, user.EmailAddress));
                            }
                        }
                        else
                        {
                            // Any member whose object class is not "user" is expanded recursively
                            // by its Name.
                            result.AddRange(await getMembersOfGroupAsync(member.Name, groupsOnPath));
                        }
                    }
                }
            }
            // Removing the group on the way back lets it be expanded again under another branch.
            // Only cycles are cut, so a user reached through two groups appears twice.
            groupsOnPath.Remove(groupName);
            return result;
        }

        public string LanguagePrefix()
        {
            // Includes the trailing "_language_", so callers can prepend it directly to a language
            // name.
            return languagePrefix;
        }
        public string GroupPrefix()
        {
            return groupPrefix;
        }
    }
}
