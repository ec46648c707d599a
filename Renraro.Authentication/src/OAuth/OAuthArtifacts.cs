using System;
using System.Linq;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json;
using System.IdentityModel.Tokens.Jwt;
using Renraro.Lib.Exceptions;

namespace Renraro.Authentication.OAuth
{
	/// <summary>
	/// A dynamically registered OAuth client (RFC 7591).
	/// </summary>
	public class OAuthClient
	{
		public string ClientName { get; set; }
		public System.Collections.Generic.List<string> RedirectUris { get; set; } = new System.Collections.Generic.List<string>();
	}

	/// <summary>
	/// The browser authorization request - the data behind Renraro's login form.
	/// </summary>
	public class OAuthAuthorizationRequest
	{
		public string ClientId { get; set; }
		public string ClientName { get; set; }
		public string RedirectUri { get; set; }
		public string State { get; set; }
		public string CodeChallenge { get; set; }
		public string Scope { get; set; }
		public string Resource { get; set; }
	}

	/// <summary>
	/// An authorization code (and refresh token) grant: everything needed to issue
	/// tokens lives in the self-contained, signed JWT itself.
	/// </summary>
	public class OAuthGrant
	{
		public string Id { get; set; }
		public string UserId { get; set; }
		public string ClientIdHash { get; set; }
		public string RedirectUri { get; set; }
		public string CodeChallenge { get; set; }
		public string Scope { get; set; }
		public string Resource { get; set; }
		public DateTimeOffset Expires { get; set; }
		public bool MfaCompleted { get; set; }
	}

	/// <summary>
	/// A parked external/federated login.
	/// </summary>
	public class OAuthExternalLogin
	{
		public string Id { get; set; }
		public OAuthAuthorizationRequest Request { get; set; }
		public string State { get; set; }
		public string CodeVerifier { get; set; }
		public DateTimeOffset Expires { get; set; }
	}

	/// <summary>
	/// A parked MFA challenge.
	/// </summary>
	public class OAuthMfaChallenge
	{
		public string Id { get; set; }
		public OAuthAuthorizationRequest Request { get; set; }
		public string UserId { get; set; }
		public int MfaId { get; set; }
		public DateTimeOffset Expires { get; set; }
	}

	/// <summary>
	/// Stateless, self-contained OAuth artifacts: dynamic client registrations, authorization
	/// requests, authorization codes and refresh tokens are JWTs signed with a server
	/// secret - nothing has to be stored server-side.
	/// </summary>
	public class OAuthArtifacts
	{
		public static readonly TimeSpan AuthorizationRequestLifetime = TimeSpan.FromMinutes(15);
		public static readonly TimeSpan AuthorizationCodeLifetime = TimeSpan.FromMinutes(5);
		public static readonly TimeSpan RefreshTokenLifetime = TimeSpan.FromDays(30);
		public static readonly TimeSpan MfaChallengeLifetime = TimeSpan.FromMinutes(15);
		public static readonly TimeSpan ExternalLoginLifetime = TimeSpan.FromMinutes(15);

		// Dynamically registered clients get an effectively eternal lifetime.
		private static readonly DateTimeOffset ClientIdExpiry = new DateTimeOffset(9999, 1, 1, 0, 0, 0, TimeSpan.Zero);

		private const string ClientAudience = "Renraro.OAuth.Client";
		private const string AuthorizationRequestAudience = "Renraro.OAuth.AuthorizationRequest";
		private const string AuthorizationCodeAudience = "Renraro.OAuth.AuthorizationCode";
		private const string RefreshTokenAudience = "Renraro.OAuth.RefreshToken";
		private const string MfaChallengeAudience = "Renraro.OAuth.MfaChallenge";
		private const string ExternalLoginAudience = "Renraro.OAuth.ExternalLogin";
		private const string DataClaim = "data";

		private readonly SymmetricSecurityKey _signingKey;
		private readonly string _issuer;
		private readonly TimeProvider _timeProvider;

		public OAuthArtifacts(string secretKey, string issuer, TimeProvider timeProvider)
		{
			ArgumentValidation.ThrowIfNullOrWhitespace(secretKey, nameof(secretKey));
			ArgumentValidation.ThrowIfNullOrWhitespace(issuer, nameof(issuer));
			ArgumentValidation.ThrowIfNull(timeProvider, nameof(timeProvider));
			_signingKey = new SymmetricSecurityKey(deriveKey(secretKey));
			_issuer = issuer;
			_timeProvider = timeProvider;
		}

		/// <summary>
		/// Only this hash is stored in grants; callers compare it with the presented client_id, so
		/// a code or refresh token works only for the client it was issued to. A null id hashes the
		/// same as an empty one.
		/// </summary>
		public static string HashClientId(string clientId)
		{
			using (var sha = SHA256.Create())
			{
				return Base64UrlEncoder.Encode(sha.ComputeHash(Encoding.UTF8.GetBytes(clientId ?? "")));
			}
		}

		public string CreateClientId(OAuthClient client)
		{
			// Client ids never expire and are not tracked, so a registration cannot be revoked
			// short of changing the secret.
			return write(ClientAudience, client, ClientIdExpiry);
		}

		public OAuthClient ReadClientId(string clientId)
		{
			return read<OAuthClient>(ClientAudience, clientId, out _);
		}

		public string CreateAuthorizationRequest(OAuthAuthorizationRequest request)
		{
			return write(AuthorizationRequestAudience, request, _timeProvider.GetUtcNow() + AuthorizationRequestLifetime);
		}

		public OAuthAuthorizationRequest ReadAuthorizationRequest(string value)
		{
			return read<OAuthAuthorizationRequest>(AuthorizationRequestAudience, value, out _);
		}

		/// <summary>
		/// The code copies the redirect URI and PKCE challenge so the token endpoint can check them
		/// without server-side state; the random Id is what the one-time registry records.
		/// </summary>
		public string CreateAuthorizationCode(string userId, OAuthAuthorizationRequest request, bool mfaCompleted)
		{
			var expires = _timeProvider.GetUtcNow() + AuthorizationCodeLifetime;
			var grant = new OAuthGrant
			{
				Id = Guid.NewGuid().ToString("N"),
				UserId = userId,
				ClientIdHash = HashClientId(request.ClientId),
				RedirectUri = request.RedirectUri,
				CodeChallenge = request.CodeChallenge,
				Scope = request.Scope,
				Resource = request.Resource,
				Expires = expires,
				MfaCompleted = mfaCompleted
			};
			return write(AuthorizationCodeAudience, grant, expires);
		}

		public OAuthGrant ReadAuthorizationCode(string code)
		{
			return read<OAuthGrant>(AuthorizationCodeAudience, code, out _);
		}

		/// <summary>
		/// A refresh token has no redirect URI or code challenge; only the client hash, scope,
		/// resource and MFA state are carried to the next exchange.
		/// </summary>
		public string CreateRefreshToken(string userId, string clientId, string scope, string resource, bool mfaCompleted)
		{
			var expires = _timeProvider.GetUtcNow() + RefreshTokenLifetime;
			var grant = new OAuthGrant
			{
				Id = Guid.NewGuid().ToString("N"),
				UserId = userId,
				ClientIdHash = HashClientId(clientId),
				Scope = scope,
				Resource = resource,
				Expires = expires,
				MfaCompleted = mfaCompleted
			};
			return write(RefreshTokenAudience, grant, expires);
		}

		public string CreateMfaChallenge(OAuthAuthorizationRequest request, string userId, int mfaId)
		{
			var expires = _timeProvider.GetUtcNow() + MfaChallengeLifetime;
			var challenge = new OAuthMfaChallenge
			{
				Id = Guid.NewGuid().ToString("N"),
				Request = request,
				UserId = userId,
				MfaId = mfaId,
				Expires = expires
			};
			return write(MfaChallengeAudience, challenge, expires);
		}

		public OAuthMfaChallenge ReadMfaChallenge(string value)
		{
			return read<OAuthMfaChallenge>(MfaChallengeAudience, value, out _);
		}

		public string CreateExternalLogin(OAuthAuthorizationRequest request, string state, string codeVerifier)
		{
			var expires = _timeProvider.GetUtcNow() + ExternalLoginLifetime;
			var login = new OAuthExternalLogin
			{
				Id = Guid.NewGuid().ToString("N"),
				Request = request,
				State = state,
				CodeVerifier = codeVerifier,
				Expires = expires
			};
			return write(ExternalLoginAudience, login, expires);
		}

		public OAuthExternalLogin ReadExternalLogin(string value)
		{
			return read<OAuthExternalLogin>(ExternalLoginAudience, value, out _);
		}

		public OAuthGrant ReadRefreshToken(string refreshToken)
		{
			return read<OAuthGrant>(RefreshTokenAudience, refreshToken, out _);
		}

		/// <summary>
		/// The payload travels as one JSON string claim; it is signed but not encrypted, so
		/// anything put in it is readable by whoever holds the token.
		/// </summary>
		private string write<T>(string audience, T data, DateTimeOffset expires)
		{
			var now = _timeProvider.GetUtcNow().UtcDateTime;
			var claims = new System.Collections.Generic.List<Claim>
			{
				new Claim(DataClaim, JsonConvert.SerializeObject(data))
			};
			var token = new JwtSecurityToken(
				issuer: _issuer,
				audience: audience,
				claims: claims,
				notBefore: now,
				expires: expires.UtcDateTime,
				signingCredentials: new SigningCredentials(_signingKey, SecurityAlgorithms.HmacSha256));
			return new JwtSecurityTokenHandler().WriteToken(token);
		}

		/// <summary>
		/// Returns null for a null, empty or whitespace value before any parsing, which is how an
		/// absent query or form field is rejected.
		/// </summary>
		private T read<T>(string audience, string value, out DateTimeOffset expires) where T : class
		{
			expires = default;
			if (string.IsNullOrWhiteSpace(value))
				return null;
			// The audience is the only thing telling artifact types apart: all share one key and
			// issuer, so a client id can never be read as a code or a refresh token.
			var validationParameters = new TokenValidationParameters
			{
				ValidIssuer = _issuer,
				ValidAudience = audience,
				IssuerSigningKey = _signingKey,
				ValidateIssuerSigningKey = true,
				RequireSignedTokens = true,
				ValidAlgorithms = new[] { SecurityAlgorithms.HmacSha256 },
				// Lifetime is checked manually below against the injected TimeProvider.
				ValidateLifetime = false
			};
			try
			{
				// Without MapInboundClaims = false the handler could rename inbound claim types,
				// and the lookup by DataClaim below relies on the raw name.
				var handler = new JwtSecurityTokenHandler { MapInboundClaims = false };
				handler.ValidateToken(value, validationParameters, out var securityToken);
				var token = (JwtSecurityToken)securityToken;
				// ValidTo carries only whole seconds, so a token can read as expiring up to a
				// second earlier than the Expires value in its payload.
				expires = new DateTimeOffset(token.ValidTo, TimeSpan.Zero);
				// ValidTo is already UTC; the comparison is against the injected clock, so an
				// expiry exactly equal to now counts as expired.
				if (_timeProvider.GetUtcNow() >= expires)
					return null;
				var data = token.Claims.FirstOrDefault(c => c.Type == DataClaim)?.Value;
				return data == null ? null : JsonConvert.DeserializeObject<T>(data);
			}
			catch (Exception ex) when (ex is SecurityTokenException || ex is ArgumentException || ex is JsonException)
			{
				return null;
			}
		}

		/// <summary>
		/// The derived key is the 32-byte HMAC-SHA256 of a fixed label under the secret, so
		/// changing either the secret or the label invalidates every outstanding token and client
		/// id.
		/// </summary>
		private static byte[] deriveKey(string secretKey)
		{
			// Domain-separate the OAuth signer from every other user of the shared server secret:
			// a token of the same type from a different purpose must never validate here.
			using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(secretKey)))
			{
				return hmac.ComputeHash(Encoding.UTF8.GetBytes("Renraro.OAuth.Artifacts"));
			}
		}
	}

	/// <summary>
	/// An access token issued by the host, with its lifetime in seconds.
	/// </summary>
	public class OAuthAccessToken
	{
		public string AccessToken { get; set; }
		public int ExpiresIn { get; set; }
	}

	/// <summary>
	/// Thrown by an IOAuthUserService when a login is refused by the user/company policy.
	/// The authorization server turns it into an OAuth error response.
	/// </summary>
	public class OAuthUserNotAllowedException : Exception
	{
		public OAuthUserNotAllowedException(string message) : base(message) { }
	}

	/// <summary>
	/// HTTP-free result of a token-endpoint request; the host adapter turns it into an HTTP response.
	/// </summary>
	public class OAuthResponse
	{
		public System.Net.HttpStatusCode StatusCode { get; set; }
		public Newtonsoft.Json.Linq.JObject Body { get; set; }
		public static OAuthResponse Error(string error, string description, System.Net.HttpStatusCode statusCode = System.Net.HttpStatusCode.BadRequest)
		{
			return new OAuthResponse
			{
				StatusCode = statusCode,
				Body = new Newtonsoft.Json.Linq.JObject { ["error"] = error, ["error_description"] = description }
			};
		}
	}

	/// <summary>
	/// Result of starting a federated (external) login: the login token, the state and the
	/// PKCE code challenge.
	/// </summary>
	public class OAuthExternalLoginStart
	{
		public string LoginToken { get; set; }
		public string State { get; set; }
		public string CodeChallenge { get; set; }
	}

	/// <summary>
	/// Result of validating an authorization request: either the request and its token, or an error
	/// to redirect to or to show.
	/// </summary>
	public class OAuthAuthorizeResult
	{
		public string RequestToken { get; set; }
		public OAuthAuthorizationRequest Request { get; set; }
		public string ErrorRedirectUri { get; set; }
		public string ErrorMessage { get; set; }
	}

	/// <summary>
	/// Framework-agnostic core of the Renraro authorization server: dynamic client registration,
	/// authorization code + PKCE, and the token endpoint (authorization_code / refresh_token /
	/// password). The host supplies user authentication and token issuance through IOAuthUserService.
	/// </summary>
	public class OAuthAuthorizationServer
	{
		public const string AuthorizePath = "oauth/authorize";
		public const string TokenPath = "oauth/token";
		public const string RegisterPath = "oauth/register";

		public const string Scope = "renraro";

		private const int MaxRedirectUris = 10;
		private const int MaxClientNameLength = 200;

		private readonly OAuthArtifacts _artifacts;
		private readonly OneTimeUseRegistry _usedGrants;
		private readonly string _issuer;


		public OAuthAuthorizationServer(OAuthArtifacts artifacts, OneTimeUseRegistry usedGrants, string issuer)
		{
			ArgumentValidation.ThrowIfNull(artifacts, nameof(artifacts));
			ArgumentValidation.ThrowIfNull(usedGrants, nameof(usedGrants));
			ArgumentValidation.ThrowIfNullOrWhitespace(issuer, nameof(issuer));
			_artifacts = artifacts;
			_usedGrants = usedGrants;
			// The trailing slash is stripped so the endpoint URLs built in CreateMetadata never
			// contain a double slash, and the same string appears in every iss parameter.
			_issuer = issuer.TrimEnd('/');
		}

		public string Issuer
		{
			get { return _issuer; }
		}

		/// <summary>
		/// OAuth 2.0 Authorization Server Metadata (RFC 8414).
		/// </summary>
		public Newtonsoft.Json.Linq.JObject CreateMetadata()
		{
			var metadata = new Newtonsoft.Json.Linq.JObject();
			metadata["issuer"] = _issuer;
			metadata["authorization_endpoint"] = _issuer + "/oauth/authorize";
			metadata["token_endpoint"] = _issuer + "/oauth/token";
			metadata["registration_endpoint"] = _issuer + "/oauth/register";
			metadata["scopes_supported"] = new Newtonsoft.Json.Linq.JArray(Scope);
			metadata["response_types_supported"] = new Newtonsoft.Json.Linq.JArray("code");
			metadata["response_modes_supported"] = new Newtonsoft.Json.Linq.JArray("query");
			metadata["grant_types_supported"] = new Newtonsoft.Json.Linq.JArray("authorization_code", "refresh_token", "password");
			// Only public clients are offered; RegisterClient rejects every other auth method.
			metadata["token_endpoint_auth_methods_supported"] = new Newtonsoft.Json.Linq.JArray("none");
			metadata["code_challenge_methods_supported"] = new Newtonsoft.Json.Linq.JArray("S256");
			// Matches the iss parameter that CompleteAuthorization, DenyAuthorization and the
			// error redirects always append.
			metadata["authorization_response_iss_parameter_supported"] = true;
			return metadata;
		}

		/// <summary>
		/// Dynamic client registration (RFC 7591): creates a stateless, signed client id embedding
		/// the client's verified redirect URIs. Public clients only.
		/// </summary>
		public OAuthResponse RegisterClient(Newtonsoft.Json.Linq.JObject registration)
		{
			if (registration == null)
				return OAuthResponse.Error("invalid_client_metadata", "The registration request must be a JSON object.");
			// A non-array redirect_uris counts as missing; non-string array entries become null so
			// the check below can reject them.
			var redirectUriTokens = registration["redirect_uris"] as Newtonsoft.Json.Linq.JArray;
			var redirectUris = redirectUriTokens == null
				? null
				: redirectUriTokens.Select(t => t.Type == Newtonsoft.Json.Linq.JTokenType.String ? (string)t : null).ToList();
			if (redirectUris == null || redirectUris.Count == 0 || redirectUris.Count > MaxRedirectUris)
				return OAuthResponse.Error("invalid_redirect_uri", $"redirect_uris must contain 1 to {MaxRedirectUris} URIs.");
			var invalidRedirectUri = redirectUris.FirstOrDefault(u => !OAuthRedirectUris.IsAllowed(u));
			// A null entry leaves invalidRedirectUri set to null, so the message for that case
			// shows an empty URI.
			if (redirectUris.Contains(null) || invalidRedirectUri != null)
				return OAuthResponse.Error("invalid_redirect_uri", $"Redirect URI '{invalidRedirectUri}' is not allowed. Use https, http on a loopback address, or an application scheme such as myapp://callback.");
			var authMethod = (string)registration["token_endpoint_auth_method"];
			if (!string.IsNullOrEmpty(authMethod) && authMethod != "none")
				return OAuthResponse.Error("invalid_client_metadata", "Only public clients are supported (token_endpoint_auth_method 'none').");
			// Truncate an absurdly long value instead of rejecting the registration.
			var clientName = ((string)registration["client_name"])?.Trim();
			if (clientName != null && clientName.Length > MaxClientNameLength)
				clientName = clientName.Substring(0, MaxClientNameLength);
			var client = new OAuthClient
			{
				ClientName = string.IsNullOrEmpty(clientName) ? null : clientName,
				RedirectUris = redirectUris
			};
			var clientId = _artifacts.CreateClientId(client);
			var response = new Newtonsoft.Json.Linq.JObject
			{
				["client_id"] = clientId,
				["client_id_issued_at"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
				["redirect_uris"] = new Newtonsoft.Json.Linq.JArray(redirectUris),
				["grant_types"] = new Newtonsoft.Json.Linq.JArray("authorization_code", "refresh_token"),
				["response_types"] = new Newtonsoft.Json.Linq.JArray("code"),
				["token_endpoint_auth_method"] = "none"
			};
			if (client.ClientName != null)
				response["client_name"] = client.ClientName;
			return new OAuthResponse { StatusCode = System.Net.HttpStatusCode.Created, Body = response };
		}

		/// <summary>
		/// Validates the browser authorization request. Returns either the
		/// ready-to-show login request or a description of the error.
		/// </summary>
		public OAuthAuthorizeResult ValidateAuthorizeRequest(System.Collections.Generic.IDictionary<string, string> query)
		{
			string @get(string name) => query != null && query.TryGetValue(name, out var v) ? v : null;
			string redirectUri = null;
			string state = null;
			// Builds the redirect lazily from whatever redirectUri and state hold when it is
			// called, so it must only be used after the redirect URI passed IsRegistered.
			OAuthAuthorizeResult redirectError(string error, string description) => new OAuthAuthorizeResult
			{
				ErrorRedirectUri = OAuthRedirectUris.AppendQuery(redirectUri, ("error", error),
					("error_description", description), ("state", state), ("iss", _issuer))
			};

			var clientId = @get("client_id");
			var client = _artifacts.ReadClientId(clientId);
			// An unknown client has no trusted redirect target, so the error is shown to the user
			// instead of being redirected.
			if (client == null)
				return new OAuthAuthorizeResult { ErrorMessage = "The application is not registered with Renraro (unknown client_id). Try to connect again." };

			redirectUri = @get("redirect_uri");
			// With exactly one registered redirect URI it may be omitted.
			if (string.IsNullOrEmpty(redirectUri) && client.RedirectUris.Count == 1)
				redirectUri = client.RedirectUris[0];
			// The redirect URI only becomes redirect-safe once it matches the client's registration.
			if (!OAuthRedirectUris.IsRegistered(client, redirectUri))
				return new OAuthAuthorizeResult { ErrorMessage = "The redirect URI does not match the application's registration." };

			state = @get("state");
			if (@get("response_type") != "code")
				return redirectError("unsupported_response_type", "Only response_type=code is supported.");
			var codeChallenge = @get("code_challenge");
			if (@get("code_challenge_method") != "S256" || !Pkce.IsValidChallenge(codeChallenge))
				return redirectError("invalid_request", "PKCE is required: code_challenge with code_challenge_method=S256.");

			var request = new OAuthAuthorizationRequest
			{
				ClientId = clientId,
				ClientName = client.ClientName,
				RedirectUri = redirectUri,
				State = state,
				CodeChallenge = codeChallenge,
				Scope = Scope,
				Resource = @get("resource")
			};
			return new OAuthAuthorizeResult { Request = request, RequestToken = _artifacts.CreateAuthorizationRequest(request) };
		}

		public OAuthAuthorizationRequest ReadAuthorizeRequest(string requestToken)
		{
			return _artifacts.ReadAuthorizationRequest(requestToken);
		}

		/// <summary>
		/// Issues the authorization code and returns the redirect URL back to the client.
		/// </summary>
		public string CompleteAuthorization(OAuthAuthorizationRequest request, string userId, bool mfaCompleted)
		{
			ArgumentValidation.ThrowIfNull(request, nameof(request));
			ArgumentValidation.ThrowIfNullOrWhitespace(userId, nameof(userId));
			var code = _artifacts.CreateAuthorizationCode(userId, request, mfaCompleted);
			// RFC 9207: echo the issuer identifier so the client can verify the response's origin.
			return OAuthRedirectUris.AppendQuery(request.RedirectUri, ("code", code), ("state", request.State), ("iss", _issuer));
		}

		public string CreateMfaChallenge(OAuthAuthorizationRequest request, string userId, int mfaId)
		{
			ArgumentValidation.ThrowIfNull(request, nameof(request));
			ArgumentValidation.ThrowIfNullOrWhitespace(userId, nameof(userId));
			return _artifacts.CreateMfaChallenge(request, userId, mfaId);
		}

		public OAuthMfaChallenge ReadMfaChallenge(string challengeToken)
		{
			return _artifacts.ReadMfaChallenge(challengeToken);
		}

		/// <summary>
		/// Completes an MFA challenge after the host verified the code; returns the redirect URL.
		/// The challenge is single-use: a repeated redemption is rejected.
		/// </summary>
		public string CompleteMfaChallenge(OAuthMfaChallenge challenge)
		{
			ArgumentValidation.ThrowIfNull(challenge, nameof(challenge));
			// The challenge Id is recorded until the challenge expires, so a second verification
			// of the same challenge returns null rather than a new code.
			if (!_usedGrants.TryUse(challenge.Id, challenge.Expires))
				return null;
			return CompleteAuthorization(challenge.Request, challenge.UserId, true);
		}

		public OAuthExternalLoginStart StartExternalLogin(OAuthAuthorizationRequest request)
		{
			ArgumentValidation.ThrowIfNull(request, nameof(request));
			var state = Pkce.RandomValue();
			var verifier = Pkce.CreateVerifier();
			var loginToken = _artifacts.CreateExternalLogin(request, state, verifier);
			return new OAuthExternalLoginStart { LoginToken = loginToken, State = state, CodeChallenge = Pkce.CreateChallenge(verifier) };
		}

		public OAuthExternalLogin ReadExternalLogin(string loginToken, string returnedState)
		{
			var login = _artifacts.ReadExternalLogin(loginToken);
			// The returned state must equal the one signed into the login token; comparing in
			// fixed time avoids leaking how many leading characters match.
			if (login == null || !Pkce.FixedTimeEquals(login.State, returnedState))
				return null;
			return login;
		}

		/// <summary>
		/// Completes a federated login after the host verified the external identity; returns the redirect URL.
		/// The login ticket itself is the grant, so it is single-use: a replayed/duplicate return is rejected.
		/// </summary>
		public string CompleteExternalLogin(OAuthExternalLogin login, string userId)
		{
			ArgumentValidation.ThrowIfNull(login, nameof(login));
			// Keeps the record until the login token expires; a replayed callback returns null.
			if (!_usedGrants.TryUse(login.Id, login.Expires))
				return null;
			return CompleteAuthorization(login.Request, userId, true);
		}

		/// <summary>
		/// Creates a signed token for an authorization request.
		/// </summary>
		public string CreateRequestToken(OAuthAuthorizationRequest request)
		{
			return _artifacts.CreateAuthorizationRequest(request);
		}

		/// <summary>
		/// Redirect URL for a denied login ("The user cancelled the login.").
		/// </summary>
		public string DenyAuthorization(OAuthAuthorizationRequest request)
		{
			return OAuthRedirectUris.AppendQuery(request.RedirectUri, ("error", "access_denied"),
				("error_description", "The user cancelled the login."), ("state", request.State), ("iss", _issuer));
		}

		/// <summary>
		/// Token endpoint, RFC 6749 forms: authorization_code, refresh_token and password.
		/// </summary>
		public OAuthResponse Token(System.Collections.Generic.IDictionary<string, string> form, IOAuthUserService users)
		{
			string @get(string name) => form != null && form.TryGetValue(name, out var v) ? v : null;
			ArgumentValidation.ThrowIfNull(users, nameof(users));
			var clientId = @get("client_id");
			var grantType = @get("grant_type");
			// A password grant may be made without a client.
			var clientLessPassword = grantType == "password" && string.IsNullOrEmpty(clientId);
			if (!clientLessPassword && _artifacts.ReadClientId(clientId) == null)
				return OAuthResponse.Error("invalid_client", "Unknown client_id.", System.Net.HttpStatusCode.Unauthorized);
			switch (grantType)
			{
				case "authorization_code":
					return exchangeCode(clientId, @get("code"), @get("redirect_uri"), @get("code_verifier"), users);
				case "refresh_token":
					return refresh(clientId, @get("refresh_token"), users);
				case "password":
					// No refresh token is issued for a client-less password grant.
					return passwordGrant(clientLessPassword ? null : clientId, @get("username"), @get("password"), @get("resource"), users);
				default:
					return OAuthResponse.Error("unsupported_grant_type", "Supported grant types: authorization_code, refresh_token, password.");
			}
		}

		/// <summary>
		/// The username/password grant: the host authenticates the user and issues the access token.
		/// </summary>
		private OAuthResponse passwordGrant(string clientId, string userName, string password, string resource, IOAuthUserService users)
		{
			if (string.IsNullOrWhiteSpace(userName) || string.IsNullOrEmpty(password))
				return OAuthResponse.Error("invalid_request", "username and password are required.");
			string userId;
			try
			{
				userId = users.AuthenticatePassword(userName.Trim(), password);
			}
			catch (OAuthUserNotAllowedException deny)
			{
				return OAuthResponse.Error("invalid_grant", deny.Message);
			}
			// Password logins never count as MFA-completed, and the grant has no Id because it is
			// never checked against the one-time registry.
			var grant = new OAuthGrant { UserId = userId, Scope = Scope, Resource = resource, MfaCompleted = false };
			return issueTokens(grant, clientId, users);
		}

		private OAuthResponse exchangeCode(string clientId, string code, string redirectUri, string codeVerifier, IOAuthUserService users)
		{
			var grant = _artifacts.ReadAuthorizationCode(code);
			// A client may only redeem its own codes; the hash comparison also rejects a missing
			// client_id, because the empty string never hashes to a real client id.
			if (grant == null || grant.ClientIdHash != OAuthArtifacts.HashClientId(clientId))
				return OAuthResponse.Error("invalid_grant", "The authorization code is invalid or expired.");
			// Ordinal comparison; when the authorize request omitted redirect_uri, the stored
			// value is the single registered URI, so the client must send that URI here.
			if (!string.Equals(grant.RedirectUri, redirectUri, StringComparison.Ordinal))
				return OAuthResponse.Error("invalid_grant", "redirect_uri does not match the authorization request.");
			if (!Pkce.IsValid(codeVerifier, grant.CodeChallenge))
				return OAuthResponse.Error("invalid_grant", "The code_verifier does not match the code_challenge.");
			// The single-use mark is set only after every other check passes, so a mistyped
			// verifier or redirect URI does not burn a valid code.
			if (!_usedGrants.TryUse(grant.Id, grant.Expires))
				return OAuthResponse.Error("invalid_grant", "The authorization code has already been used.");
			return issueTokens(grant, clientId, users);
		}

		private OAuthResponse refresh(string clientId, string refreshToken, IOAuthUserService users)
		{
			var grant = _artifacts.ReadRefreshToken(refreshToken);
			if (grant == null || grant.ClientIdHash != OAuthArtifacts.HashClientId(clientId))
				return OAuthResponse.Error("invalid_grant", "The refresh token is invalid or expired.");
			// Each refresh token is single-use: a successful refresh marks it used and issueTokens
			// hands out a new one in its place.
			if (!_usedGrants.TryUse(grant.Id, grant.Expires))
				return OAuthResponse.Error("invalid_grant", "The refresh token has already been used.");
			return issueTokens(grant, clientId, users);
		}

		/// <summary>
		/// Exchanges a verified grant for an access token + refresh token. The refresh token carries
		/// the MFA state (MfaCompleted) forward, so a refresh cannot silently skip a company MFA
		/// requirement.
		/// </summary>
		private OAuthResponse issueTokens(OAuthGrant grant, string clientId, IOAuthUserService users)
		{
			OAuthAccessToken access;
			try
			{
				// The host decides here whether a grant without MFA is acceptable; a refusal
				// becomes invalid_grant and no refresh token is created.
				access = users.IssueAccessToken(grant.UserId, grant.MfaCompleted);
			}
			catch (OAuthUserNotAllowedException deny)
			{
				return OAuthResponse.Error("invalid_grant", deny.Message);
			}
			var body = new Newtonsoft.Json.Linq.JObject
			{
				["access_token"] = access.AccessToken,
				["token_type"] = "Bearer",
				["expires_in"] = access.ExpiresIn
			};
			// A client-less token gets no refresh token.
			if (clientId != null)
				body["refresh_token"] = _artifacts.CreateRefreshToken(grant.UserId, clientId, grant.Scope, grant.Resource, grant.MfaCompleted);
			// The refresh token inherits the grant's scope and resource, so they stay the same
			// across every refresh in the chain.
			body["scope"] = grant.Scope ?? Scope;
			return new OAuthResponse { StatusCode = System.Net.HttpStatusCode.OK, Body = body };
		}
	}
}
