/*
 * Gets an OAuth 2.0 access token from a user ID and password. CreateFrom turns connection-string
 * parameters into an instance, and the constructor rejects a blank user ID or password. The two
 * overrides then request the token in two ways: getAccessTokenAzure uses an MSAL public client,
 * and getAccessTokenGeneric sends a password token request through IdentityModel.
 */
using System;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;
using Duende.IdentityModel.Client;
using Renraro.Lib.Exceptions;
using Microsoft.Identity.Client;

#nullable enable

namespace Renraro.Lib.Http.Auth
{

    /// <summary>
    /// IFD OAuth 2.0 Resource Owner Password Credentials Grant (client app requests an access token using the resource owner's password credentials) 
    /// </summary>
    internal class OAuthResourceOwnerPasswordAuthentication : OAuthAuthenticationBase
    {
        /// <summary>
        /// These keys are read from the parameter dictionary in CreateFrom, and the constructor's
        /// error messages name them.
        /// </summary>
        private const string USER_ID_PARAMETER_NAME = "UID";
        private const string USER_PASSWORD_PARAMETER_NAME = "PWD";


        public OAuthResourceOwnerPasswordAuthentication(
            Uri authenticationUrl, string? resourceUrl, string clientAppId, string? scopes, OAuthProvider authProvider, ClientCredentialStyle clientCredentialStyle, string userId, string password)
            : base(authenticationUrl, resourceUrl, clientAppId, scopes, authProvider, clientCredentialStyle)
        {
            // IsNullOrWhiteSpace rejects null, "" and "  " alike, so a key missing in CreateFrom
            // fails here rather than at token request time.
            if (string.IsNullOrWhiteSpace(userId))
                throw new ConnectionStringParameterException("Authentication settings are invalid. User ID (UID) is empty or not defined!");
            if (string.IsNullOrWhiteSpace(password))
                throw new ConnectionStringParameterException("Authentication settings are invalid. User password (PWD) is empty or not defined!");

            this.UserId = userId;
            this.Password = password;
        }

        public string UserId { get; }

        public string Password { get; }

        protected override async Task<string?> getAccessTokenAzure() 
        { 
            // A fresh public client is built on every call, and the argument true turns on
            // authority validation.
            var publicClientApplication =
                PublicClientApplicationBuilder.Create(ClientAppId)
                    .WithAuthority(AuthenticationUrl, true)
                    .Build();

            var authResult = await publicClientApplication.AcquireTokenByUsernamePassword(Scopes, UserId, Password).ExecuteAsync();

            return authResult.AccessToken;
        }

        protected override async Task<string?> getAccessTokenGeneric()
        {
            var client = HttpClientFactory.CreateClient(AuthenticationUrl);

            var response = await client.RequestPasswordTokenAsync(new PasswordTokenRequest
            {
                RequestUri = AuthenticationUrl,

                ClientId = ClientAppId,
                UserName = UserId,
                Password = Password,

                Scope = string.Join(" ", Scopes), // space-separated list of scopes
                ClientCredentialStyle = ClientCredentialStyle
            });

            // A response without an access token yields null rather than an exception.
            return response?.AccessToken;
        }

        internal static new IHttpAuthentication CreateFrom(ReadOnlyDictionary<string, string?> parameters)
        {
            if (parameters == null)
                throw (new ArgumentNullException(nameof(parameters)));

            parameters.TryGetValue(AUTH_URL_PARAMETER_NAME, out string? authUrlStr);
            // If the URL key is missing, authUrlStr is null and the Uri constructor throws
            // ArgumentNullException, while a malformed value throws UriFormatException.
            var authUrl = new Uri(authUrlStr);

            // Only "Generic", in any letter case, switches the provider, so "generic" selects
            // Generic while a missing value or "Okta" stays Azure.
            var authProvider = OAuthProvider.Azure;
            parameters.TryGetValue(AUTH_PROVIDER_PARAMETER_NAME, out string? authProviderStr);

            if ((authProviderStr != null) && (authProviderStr.Equals("Generic", StringComparison.OrdinalIgnoreCase)))
                authProvider = OAuthProvider.Generic;

            // The client ID goes in the POST body unless the parameter is "AuthorizationHeader" in
            // any letter case.
            var clientCredentialStyle = ClientCredentialStyle.PostBody;
            parameters.TryGetValue(CLIENT_CREDENTIAL_STYLE_PARAMETER_NAME, out string? ccsStr);

            if ((ccsStr != null) && (ccsStr.Equals("AuthorizationHeader", StringComparison.OrdinalIgnoreCase)))
                clientCredentialStyle = ClientCredentialStyle.AuthorizationHeader;


            parameters.TryGetValue(SCOPES_PARAMETER_NAME, out string? scopes);
            parameters.TryGetValue(RESOURCE_URL_PARAMETER_NAME, out string? resourceUrl);

            parameters.TryGetValue(CLIENT_APP_ID_PARAMETER_NAME, out string? clientAppId);

            parameters.TryGetValue(USER_ID_PARAMETER_NAME, out string? userId);
            parameters.TryGetValue(USER_PASSWORD_PARAMETER_NAME, out string? userPassword);

            // userId and userPassword may still be null here and are checked by the constructor,
            // while clientAppId and scopes pass through unchecked.
            var authentication = new OAuthResourceOwnerPasswordAuthentication(authUrl, resourceUrl, clientAppId, scopes, authProvider, clientCredentialStyle, userId, userPassword);

            return authentication;

        }

    }
}
