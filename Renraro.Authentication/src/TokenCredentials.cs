namespace Renraro.Authentication
{
    /// <summary>
    /// Represents the user credentials form used to get an access token.
    /// </summary>
    public class TokenCredentials
    {
        /// <summary>
        /// Gets or sets the grant type.
        /// </summary>
        public string grant_type { get; set; }

        /// <summary>
        /// Gets or sets the username.
        /// </summary>
        public System.String Username { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        public System.String Password { get; set; }
    }
}
