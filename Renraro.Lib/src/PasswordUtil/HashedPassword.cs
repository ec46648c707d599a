using System;

namespace Renraro.PasswordUtil
{

    /// <summary>
    /// Holds an already hashed value and does no hashing itself. Equality compares the stored
    /// strings ordinally.
    /// </summary>
    public class HashedPassword : ICloneable, IEquatable<HashedPassword>
    {

        string hashedPassword;

        /// <summary>
        /// Salt and key are stored as "salt:key"; base64 never contains the separator.
        /// </summary>
        private const char cSeparator = ':';

        public HashedPassword(string hashedPassword)
        {
            this.hashedPassword = hashedPassword;
        }

        public HashedPassword(string saltBase64, string keyBase64)
            : this(saltBase64 + cSeparator + keyBase64)
        {
        }

        /// <summary>
        /// Empty for a stored value without separator (an old, not yet hashed password).
        /// </summary>
        public string SaltBase64 => part(0);

        public string KeyBase64 => part(1);

        private string part(int index)
        {
            var parts = (this.hashedPassword ?? "").Split(cSeparator);
            return parts.Length == 2 ? parts[index] : "";
        }

        public string AsSeparatedString() => this.hashedPassword;

        /// <summary>
        /// Clone method.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            var newHashedPassword = new HashedPassword(this.hashedPassword);
            return newHashedPassword;
        }

        /// <summary>
        /// Public clone method of the HashedPassword.
        /// </summary>
        public HashedPassword CloneHashedPassword() => Clone() as HashedPassword;

        public bool Equals(HashedPassword other) => other != null && this.hashedPassword == other.hashedPassword;

        /// <summary>
        /// A null hash string makes this throw.
        /// </summary>
        public override int GetHashCode() => this.hashedPassword.GetHashCode();

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // Reference comparison, because == is not overloaded for this class.
            if (this == obj)
            {
                return true;
            }

            // Exact type match, so an instance of a derived type never equals a base instance.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.Equals(obj as HashedPassword);
        }

        public string AsString() => this.hashedPassword;
    }

}
