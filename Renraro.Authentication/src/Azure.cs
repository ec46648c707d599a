/*
 * Wraps MSAL sign-in and Microsoft Graph calls for two kinds of access. An MSAL public client
 * signs the user in and its token cache goes to CacheService. Login or LoginSilent fills
 * AccessToken, and getGroupsForUser then uses it to ask Graph which prefixed groups that user
 * belongs to, so one of them (or the constructor taking accessToken) must run first. Listing users
 * and groups, creating and deleting groups, and reading group members use a new app-only
 * GraphServiceClient built from the client secret on each call. Group names are the caller's
 * prefix plus "_group_" or "_language_", and an AuthenticationFailedException from Graph is
 * rethrown with its inner message.
 */
using Microsoft.Identity.Client;
using Microsoft.Graph;
using System.Linq;
using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using Renraro.Lib.Exceptions;
using Azure.Identity;
using Microsoft.Graph.Models;
using Microsoft.Graph.Users.Item.TransitiveMemberOf.GraphGroup;
using Microsoft.Kiota.Abstractions.Authentication;
using Microsoft.Graph.Groups.Item.TransitiveMembers.GraphUser;
using Microsoft.Graph.Groups;
using Microsoft.Graph.Users;
using Prompt = Microsoft.Identity.Client.Prompt;

namespace Renraro.Authentication
{
    public class Azure : IAuthenticate
    {
        private readonly string _clientId;
        private readonly string _tenantId;
        private readonly string _clientSecret;
        /// <summary>
        /// Derived once in the constructor, e.g. prefix "rr" gives "rr_group_" here and
        /// "rr_language_" below; created and queried names start with one of them.
        /// </summary>
        private readonly string _groupPrefix;
        private readonly string _languagePrefix;
        /// <summary>
        /// Delegated token of the signed-in user. It is null until Login, LoginSilent or the
        /// five-argument constructor sets it, and the ForCurrentUser methods need it.
        /// </summary>
        public string AccessToken { get; private set; }
        /// <summary>
        /// Only the delegated Graph user.read scope is requested at sign-in; the app-only
        /// management calls do not use it.
        /// </summary>
        private readonly string[] _scopes = { AzureConstants.GraphUserReadScope};
        private AuthenticationResult _authenticationResult;
        /// <summary>
        /// Built once in the constructor; its token cache supplies the accounts that Login,
        /// LoginSilent and RemoveAccountsAsync work on.
        /// </summary>
        private IPublicClientApplication _app;

        public Azure(string clientId, string tenantId, string clientSecret, string prefix)
        {
            _clientId = clientId;
            _tenantId = tenantId;
            _clientSecret = clientSecret;
            _groupPrefix = prefix + "_group_";
            _languagePrefix = prefix + "_language_";
            // buildApp reads _clientId and _tenantId, so it must run after they are assigned.
            buildApp();
        }

        public Azure(string clientId, string tenantId, string clientSecret, string prefix, string accessToken) : this(clientId, tenantId, clientSecret, prefix)
        {
            // Runs after the chained constructor, so the app already exists and getGroupsForUser
            // can use this token without a sign-in.
            AccessToken = accessToken;
        }

        private void buildApp()
        {
            // The redirect URI is the native client page used for desktop interactive sign-in;
            // this public client does not use the client secret.
            _app = PublicClientApplicationBuilder
           .Create(_clientId)
           .WithAuthority(AzureConstants.Authority(_tenantId))
           .WithRedirectUri("https://login.microsoftonline.com/common/oauth2/nativeclient")
           .Build();

            // The cache goes to CacheService right after building, before any account lookup or
            // token request.
            CacheService.EnableSerialization(_app.UserTokenCache);
        }

        public async Task RemoveAccountsAsync()
        {
            var accounts = await _app.GetAccountsAsync();
            // Only the last cached account is removed, the same one Login and LoginSilent pick;
            // any others stay cached.
            await _app.RemoveAsync(accounts.LastOrDefault());
        }

        // Logs the current user in. If not logged in, logs in. Gets a new access token
        public async Task Login(bool switchAccount)
        {
            var accounts = await _app.GetAccountsAsync();
            // Takes the last account in the cache list; null when the cache is empty.
            var account = accounts.LastOrDefault();

            // An empty cache or an explicit switch goes straight to the interactive flow.
            // SelectAccount shows the account picker and NoPrompt asks for no extra prompt.
            if (account == null || switchAccount)
            {
                _authenticationResult = await _app
                    .AcquireTokenInteractive(_scopes)
                    .WithPrompt(switchAccount ? Prompt.SelectAccount : Prompt.NoPrompt)
                    .ExecuteAsync();
            }
            else
            {
                // switchAccount is false in this branch, so the fallback below always uses
                // NoPrompt. Passing the cached account starts the interactive flow from that
                // account when the silent refresh needs the user.
                try
                {
                    _authenticationResult = await _app
                     .AcquireTokenSilent(_scopes, account)
                     .ExecuteAsync();
                }
                catch (MsalUiRequiredException)
                {
                    _authenticationResult = await _app
                    .AcquireTokenInteractive(_scopes)
                    .WithAccount(account)
                    .WithPrompt(switchAccount ? Prompt.SelectAccount : Prompt.NoPrompt)
                    .ExecuteAsync();
                }
            }

            // Replaced on every successful Login, so later calls for the current user use the new
            // token.
            AccessToken = _authenticationResult?.AccessToken;
        }

        // Logs current user in silently. If no last account, do not log in
        public async Task<bool> LoginSilent()
        {
            var accounts = await _app.GetAccountsAsync();

            try
            {
                // With no cached account it returns false at once and leaves AccessToken
                // unchanged.
                if (!accounts.Any()) { return false; }
                _authenticationResult = await _app
                 .AcquireTokenSilent(_scopes, accounts.LastOrDefault())
                 .ExecuteAsync();

                AccessToken = _authenticationResult.AccessToken;

                return true;
            }
            catch
            {
                // Any failure, including a required user interaction, gives false and keeps the
                // previous token and result.
                return false;
            }
        }

        public Task<List<GroupForAuthentication>> GetRenraroGroupsForCurrentUserAsync()
        {
            return getGroupsForUser(_groupPrefix);
        }

        public Task<List<GroupForAuthentication>> GetLanguageGroupsForCurrentUserAsync()
        {
            return getGroupsForUser(_languagePrefix);
        }

        public async Task CreateRenraroGroupsAsync(List<string> groupNames)
        {
            ArgumentValidation.ThrowIfNull(groupNames, nameof(groupNames));

            // Groups are created one after another; a failure stops the loop and leaves the
            // earlier groups in place.
            foreach (var groupName in groupNames)
            {
                await CreateRenraroGroupAsync(groupName);
            }
        }

        public async Task CreateLanguageGroupsAsync(List<string> languages)
        {
            ArgumentValidation.ThrowIfNull(languages, nameof(languages));

            foreach (var language in languages)
            {
                // Each language gets an editor and a reader group, e.g. prefix "rr" and "de" give
                // "rr_language_de_editor" and "rr_language_de_reader".
                await CreateLanguageGroupAsync(language);
                await CreateLanguageGroupAsync(language, false);
            }

            // One shared nonLocalizable group is created after the loop, even for an empty list;
            // createGroup skips a name that already exists.
            await createGroup(_languagePrefix + "nonLocalizable");
        }

        public Task CreateRenraroGroupAsync(string groupName)
        {
            ArgumentValidation.ThrowIfNullOrWhitespace(groupName, nameof(groupName));
            return createGroup(_groupPrefix + groupName);
        }

        public Task CreateLanguageGroupAsync(string groupName, bool editor = true)
        {
            // Only null is rejected here, so an empty name still goes through, e.g.
            // "rr_language__editor".
            ArgumentValidation.ThrowIfNull(groupName, nameof(groupName));
            var suffix = editor ? "editor" : "reader";
            return createGroup(_languagePrefix + groupName + '_' + suffix);
        }

        public async Task<List<UserForAuthentication>> GetUsersAsync()
        {
            try
            {
                var users = new List<UserForAuthentication>();
                var graphClient = initializeGraphServiceClient();

                var firstPage = await graphClient.Users.GetAsync(requestConfiguration =>
                {
                    // ConsistencyLevel eventual together with Count makes this an advanced Graph
                    // query, whose results may lag recent changes; the filter keeps enabled
                    // accounts only.
                    requestConfiguration.Headers.Add("ConsistencyLevel", "eventual");
                    requestConfiguration.QueryParameters.Count = true;
                    requestConfiguration.QueryParameters.Select = new string[] { "id", "userPrincipalName", "mail", "otherMails" };
                    requestConfiguration.QueryParameters.Filter = "accountEnabled eq true";
                });
                var pageIterator = PageIterator<User, UserCollectionResponse>
                    .CreatePageIterator(graphClient, firstPage,
                        (user) =>
                        {
                            // Mail is preferred; when it is blank the first alternate address is
                            // used, and the email stays null if there is none.
                            var email = user.Mail;
                            if (string.IsNullOrWhiteSpace(email))
                            {
                                email = user.OtherMails?.FirstOrDefault();
                            }
                            users.Add(new UserForAuthentication(user.Id, user.UserPrincipalName, email));
                            // Returning true tells the iterator to keep fetching pages, so users
                            // ends up holding every matching account.
                            return true;
                        });
                await pageIterator.IterateAsync();
                return users;
            }
            catch (AuthenticationFailedException e)
            {
                // The inner exception carries the underlying sign-in failure, so its message
                // becomes the new message and the original is kept as inner; without an inner
                // exception the original is rethrown unchanged.
                if (e.InnerException != null)
                {
                    throw new AuthenticationFailedException(e.InnerException.Message, e);
                }
                else
                {
                    throw;
                }
            }
        }

        public Task<List<GroupForAuthentication>> GetRenraroGroupsAsync()
        {
            return getGroups(_groupPrefix);
        }

        public Task<List<GroupForAuthentication>> GetLanguageGroupsAsync()
        {
            return getGroups(_languagePrefix);
        }

        public async Task DeleteRenraroGroupAsync(string groupID)
        {
            ArgumentValidation.ThrowIfNullOrWhitespace(groupID, nameof(groupID));

            try
            {
                var graphClient = initializeGraphServiceClient();
                // The group is addressed by its object ID, not by its display name.
                await graphClient.Groups[groupID].DeleteAsync();
            }
            catch (AuthenticationFailedException e)
            {
                if (e.InnerException != null)
                {
                    throw new AuthenticationFailedException(e.InnerException.Message, e);
                }
                else
                {
                    throw;
                }
            }
            catch (Exception e)
            {
                // Other failures become CouldNotDeleteGroupException. An exception thrown from the
                // catch above is not caught here, so authentication failures keep their type.
                throw new CouldNotDeleteGroupException(e.Message, e);
            }
        }

        public async Task DeleteRenraroGroupsAsync(List<string> groupIDs)
        {
            ArgumentValidation.ThrowIfNull(groupIDs, nameof(groupIDs));

            // Deletion runs in order and stops at the first failure; groups deleted before it stay
            // deleted.
            foreach (var id in groupIDs)
            {
                await DeleteRenraroGroupAsync(id);
            }
        }

        public async Task<List<UserForAuthentication>> GetMembersOfGroupAsync(string groupName)
        {
            ArgumentValidation.ThrowIfNullOrWhitespace(groupName, nameof(groupName));

            // The full name serves as the startswith filter, so longer names can come back; the
            // comparison below keeps the exact name, ignoring case, e.g. "rr_group_a" skips
            // "rr_group_ab".
            var groups = await getGroups(groupName);

            var group = groups.FirstOrDefault(g => g.Name.ToLower() == groupName.ToLower());

            if (group == null)
            {
                // An unknown group gives an empty list, not an error.
                return new List<UserForAuthentication>();
            }

            // Graph object IDs are GUID strings; new Guid throws FormatException for any other
            // form.
            return await getMembersOfGroup(new Guid(group.ID));
        }

        public string LanguagePrefix()
        {
            return _languagePrefix;
        }

        public string GroupPrefix()
        {
            return _groupPrefix;
        }

        private GraphServiceClient initializeGraphServiceClient()
        {
            // Each call builds a fresh app-only client from the client secret, so these requests
            // use the application's own Graph permissions, not the signed-in user's token.
            ClientSecretCredential clientSecretCredential = new ClientSecretCredential(_tenantId, _clientId, _clientSecret);
            return new GraphServiceClient(clientSecretCredential);
        }

        private async Task createGroup(string groupName)
        {
            ArgumentValidation.ThrowIfNullOrWhitespace(groupName, nameof(groupName));

            try
            {
                // Looks up by prefix, then requires an exact, case-sensitive match. Repeated calls
                // with the same name create nothing new, but an existing name that differs only in
                // case does not block creation.
                var groups = await getGroups(groupName);

                if (!groups.Any(group => group.Name.Equals(groupName)))
                {
                    // The group is security-only with mail disabled, and every group gets the same
                    // MailNickname.
                    var group = new Group
                    {
                        DisplayName = groupName,
                        Description = "Group created from Renraro",
                        MailEnabled = false,
                        MailNickname = "RenraroGroup",
                        SecurityEnabled = true
                    };


                    var graphClient = initializeGraphServiceClient();
                    await graphClient.Groups.PostAsync(group);
                }
            }
            catch (AuthenticationFailedException e)
            {
                if (e.InnerException != null)
                {
                    throw new AuthenticationFailedException(e.InnerException.Message, e);
                }
                else
                {
                    throw;
                }
            }
        }

        private async Task<List<GroupForAuthentication>> getGroupsForUser(string prefix)
        {
            try
            {
                var groups = new List<GroupForAuthentication>();

                // Uses the stored delegated token instead of the client secret, because Me needs a
                // signed-in user; AccessTokenProvider throws ArgumentException when AccessToken is
                // still null or blank.
                var tokenProvider = new AccessTokenProvider(AccessToken);
                var authenticationProvider = new BaseBearerTokenAuthenticationProvider(tokenProvider);
                var graphClient = new GraphServiceClient(authenticationProvider);
                // TransitiveMemberOf also returns groups reached through nested membership; the
                // quoted search term needs the ConsistencyLevel header and Count set below.
                var queryResult = await graphClient.Me.TransitiveMemberOf.GraphGroup.GetAsync(requestConfiguration =>
                {
                    requestConfiguration.Headers.Add("ConsistencyLevel", "eventual");
                    requestConfiguration.QueryParameters.Count = true;
                    requestConfiguration.QueryParameters.Select = new string[] { "id", "displayName" };
                    requestConfiguration.QueryParameters.Search = "\"displayName:" + prefix + "\"";
                });
                var pageIterator = PageIterator<Group, GroupCollectionResponse>
                    .CreatePageIterator(
                        graphClient,
                        queryResult,
                        (groupObject) =>
                        {
                            groups.Add(new GroupForAuthentication(groupObject.DisplayName, groupObject.Id));
                            return true;
                        });
                await pageIterator.IterateAsync();
                // Search matches words inside the name rather than only its start, so the results
                // are narrowed to names that begin with the prefix, ignoring case.
                return groups.Where(g => g.Name.StartsWith(prefix, StringComparison.InvariantCultureIgnoreCase)).ToList();
            }
            catch (AuthenticationFailedException e)
            {
                if (e.InnerException != null)
                {
                    throw new AuthenticationFailedException(e.InnerException.Message, e);
                }
                else
                {
                    throw;
                }
            }
        }

        private async Task<List<GroupForAuthentication>> getGroups(string prefix = null)
        {
            try
            {
                var groups = new List<GroupForAuthentication>();
                var graphClient = initializeGraphServiceClient();
                var queryResult = await graphClient.Groups.GetAsync(requestConfiguration =>
                {
                    requestConfiguration.Headers.Add("ConsistencyLevel", "eventual");
                    requestConfiguration.QueryParameters.Count = true;
                    requestConfiguration.QueryParameters.Select = new string[] { "id", "displayName" };
                    // A null or blank prefix sends no filter and lists all groups. Otherwise
                    // single quotes are doubled for the OData string, e.g. "o'k" becomes
                    // startswith(displayName, 'o''k').
                    requestConfiguration.QueryParameters.Filter = string.IsNullOrWhiteSpace(prefix) 
                        ? null 
                        : "startswith(displayName, '" + prefix.Replace("'", "''") + "')";
                });


                var queryGroups = PageIterator<Group, GroupCollectionResponse>
                    .CreatePageIterator(graphClient, queryResult,
                        (group) =>
                        {
                            groups.Add(new GroupForAuthentication(group.DisplayName, group.Id));
                            return true;
                        });
                await queryGroups.IterateAsync();

                return groups;
            }
            catch (AuthenticationFailedException e)
            {
                if (e.InnerException != null)
                {
                    throw new AuthenticationFailedException(e.InnerException.Message, e);
                }
                else
                {
                    throw;
                }
            }
        }

        private async Task<List<UserForAuthentication>> getMembersOfGroup(Guid groupId)
        {
            ArgumentValidation.ThrowIfNullOrEmpty(groupId, nameof(groupId));

            try
            {
                var users = new List<UserForAuthentication>();
                var graphClient = initializeGraphServiceClient();
                // GraphUser keeps only user objects, including users of nested groups; no
                // ConsistencyLevel header is sent here.
                var firstPage = await graphClient.Groups[$"{groupId}"].TransitiveMembers.GraphUser.GetAsync(requestConfiguration =>
                {
                    requestConfiguration.QueryParameters.Select = new string[] { "id", "userPrincipalName", "mail", "otherMails", "userType" };
                });
                var pageIterator = PageIterator<User, UserCollectionResponse>
                    .CreatePageIterator(graphClient, firstPage,
                        (user) =>
                        {
                            // Same email fallback as GetUsersAsync: Mail, then the first
                            // OtherMails entry, otherwise null.
                            var email = user.Mail;
                            if (string.IsNullOrWhiteSpace(email))
                            {
                                email = user.OtherMails?.FirstOrDefault();
                            }
                            users.Add(new UserForAuthentication(user.Id, user.UserPrincipalName, email));
                            return true;
                        });
                await pageIterator.IterateAsync();
                return users;
            }
            catch (AuthenticationFailedException e)
            {
                if (e.InnerException != null)
                {
                    throw new AuthenticationFailedException(e.InnerException.Message, e);
                }
                else
                {
                    throw;
                }
            }
        }
    }
}
