/*
 * These tests drive the OAuth authorization server through a full authorization-code flow with
 * PKCE, render the login page and check how directory users compare inside a HashSet. In the flow
 * test the server, client registration, authorization and token calls all share one server
 * instance. The registered client id and the issued code have to be carried from each step into
 * the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;
using Renraro.Authentication.OAuth;
using Xunit;

namespace Renraro.Tests
{
    public class OAuthTests
    {
        private class Users : IOAuthUserService
        {
            public string AuthenticatePassword(string userName, string password) => throw new OAuthUserNotAllowedException("no");
            public OAuthAccessToken IssueAccessToken(string userId, bool mfaCompleted) => new OAuthAccessToken { AccessToken = "at-" + userId, ExpiresIn = 60 };
        }

        [Fact]
        public void CodeExchangeChecksPkceVerifierAndIsSingleUse()
        {
            var server = new OAuthAuthorizationServer(new OAuthArtifacts("server-secret", "https://auth.test", TimeProvider.System),
                new OneTimeUseRegistry(TimeProvider.System), "https://auth.test/");
            var clientId = (string)server.RegisterClient(JObject.Parse("{\"redirect_uris\":[\"http://127.0.0.1:5000/cb\"]}")).Body["client_id"];
            var verifier = Pkce.CreateVerifier();
            var authorize = server.ValidateAuthorizeRequest(new Dictionary<string, string>
            {
                ["client_id"] = clientId, ["response_type"] = "code", ["state"] = "s1",
                ["code_challenge"] = Pkce.CreateChallenge(verifier), ["code_challenge_method"] = "S256"
            });
            var redirect = new Uri(server.CompleteAuthorization(authorize.Request, "anna", false));
            // The query is split by hand without decoding, so the code is unescaped only when it
            // goes into the token request.
            var code = redirect.Query.TrimStart('?').Split('&').Select(p => p.Split('=')).First(p => p[0] == "code")[1];
            // Every exchange sends the same code and redirect URI, and only the PKCE verifier
            // changes between calls.
            Func<string, OAuthResponse> exchange = v => server.Token(new Dictionary<string, string>
            {
                ["grant_type"] = "authorization_code", ["client_id"] = clientId, ["code"] = Uri.UnescapeDataString(code),
                ["redirect_uri"] = "http://127.0.0.1:5000/cb", ["code_verifier"] = v
            }, new Users());

            Assert.Equal("invalid_grant", (string)exchange(Pkce.CreateVerifier()).Body["error"]);
            var ok = exchange(verifier);
            Assert.Equal(HttpStatusCode.OK, ok.StatusCode);
            Assert.Equal("at-anna", (string)ok.Body["access_token"]);
            Assert.NotNull(ok.Body["refresh_token"]);
            // A third exchange with the right verifier is refused, which shows a code works for
            // only one successful exchange.
            Assert.Equal("The authorization code has already been used.", (string)exchange(verifier).Body["error_description"]);
        }

        [Fact]
        public void LoginPageCarriesFormActionAndEncodedClient()
        {
            var html = OAuthLoginPage.RenderLogin("https://auth.test/oauth/authorize", "Tool <x>", "req-token", null, null);
            Assert.Contains("<form method=\"post\" action=\"https://auth.test/oauth/authorize\"", html);
            Assert.Contains("name=\"request\" value=\"req-token\"", html);
            // The client name is HTML-encoded, so "<x>" cannot inject markup into the page.
            Assert.Contains("Tool &lt;x&gt;", html);
        }

        [Fact]
        public void DirectoryUsersEqualByNameOrMailAreOneInAHashSet()
        {
            // User 1 and user 2 share a mail address that differs only in case, and user 1 and
            // user 3 share a name that differs only in case; all three must collapse into one set
            // entry.
            var users = new HashSet<Renraro.Authentication.UserForAuthentication>
            {
                new Renraro.Authentication.UserForAuthentication("1", "ann@corp.example", "ann@mail.example"),
                new Renraro.Authentication.UserForAuthentication("2", "a.smith@corp.example", "Ann@Mail.example"),
                new Renraro.Authentication.UserForAuthentication(null, "ANN@corp.example", null),
            };

            Assert.Single(users);
        }
    }
}
