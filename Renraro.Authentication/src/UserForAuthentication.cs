using System;

namespace Renraro.Authentication
{
    /// <summary>
    /// Represents a user.
    /// </summary>
    public class UserForAuthentication : IEquatable<UserForAuthentication>
    {
        /// <summary>
        /// Gets the id.
        /// </summary>
        public string ID { get; }

        /// <summary>
        /// Gets the email.
        /// </summary>
        public string UserPrincipalName { get; }

        /// <summary>
        /// Gets the mail address.
        /// </summary>
        public string Mail { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserForAuthentication"/> class.
        /// </summary>
        /// <param name="id">The id of the user.</param>
        /// <param name="userPrincipalName">The email of the user.</param>
        /// <param name="mail">The email forwarding of the user.</param>
        public UserForAuthentication(string id, string userPrincipalName, string mail)
        {
            ID = id;
            UserPrincipalName = userPrincipalName ?? "";
            Mail = mail ?? "";
        }

        /// <summary>
        /// Two users are equal when either the UPN or the mail matches case-insensitively. The id
        /// is ignored and blank values never match.
        /// </summary>
        public bool Equals(UserForAuthentication other)
        {
            if (other == null)
                return false;

            if (!string.IsNullOrWhiteSpace(UserPrincipalName) && string.Equals(UserPrincipalName, other.UserPrincipalName, StringComparison.OrdinalIgnoreCase))
                return true;
            
            if (!string.IsNullOrWhiteSpace(Mail) && string.Equals(Mail, other.Mail, StringComparison.OrdinalIgnoreCase))
                return true;

            return false;
        }

        public override bool Equals(object other)
        {
            if (other == null)
                return false;

            
            if(other is string s)
            {
                if(string.IsNullOrWhiteSpace(s))
                    return false;

                // A non-blank string is compared as both UPN and mail, so "a@b" equals a user
                // whose UPN or mail is "a@b".
                return Equals(new UserForAuthentication(null, userPrincipalName: s, mail: s));
            }

            return this.Equals(other as UserForAuthentication);
        }

        public override int GetHashCode()
        {
                // Equals matches on the principal name or on the mail, either ignoring case, so no
                // field can feed the hash: every user hashes alike and Equals decides.
                return 17;
        }
    }
}
