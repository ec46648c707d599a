using System;

namespace Renraro.Authentication
{
    /// <summary>
    /// Represents a Renraro access token.
    /// </summary>
    public class RenraroJwtToken
    {
        /// <summary>
        /// Gets or sets the token.
        /// </summary>
        public string access_token { get; set; }

        /// <summary>
        /// Gets or sets the token type.
        /// </summary>
        public string token_type { get; set; } = "Bearer";

        /// <summary>
        /// Gets or sets the mfa token.
        /// </summary>
        public string mfa_token { get; set; }

        /// <summary>
        /// Gets or sets how long access token expires.
        /// </summary>
        public int expires_in { get; set; }

        /// <summary>
        /// Gets or sets when the access token expires.
        /// </summary>
        public DateTime expiry_date { get; set; }
    }
}
