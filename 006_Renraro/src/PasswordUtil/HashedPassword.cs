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

        public HashedPassword(string hashedPassword)
        {
            this.hashedPassword = hashedPassword;
        }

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
