namespace Renraro.Authentication.OAuth
{
    /// <summary>
    /// Supplied by the host: checks user names and passwords and issues the access tokens.
    /// </summary>
    public interface IOAuthUserService
    {
        /// <summary>Returns the user id; throws <see cref="OAuthUserNotAllowedException"/> on refusal.</summary>
        string AuthenticatePassword(string userName, string password);

        /// <summary>Throws <see cref="OAuthUserNotAllowedException"/> when the user may not get a token (e.g. MFA required).</summary>
        OAuthAccessToken IssueAccessToken(string userId, bool mfaCompleted);
    }
}
