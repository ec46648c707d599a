using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Microsoft.IdentityModel.Tokens;

namespace Renraro.Authentication.OAuth
{
    /// <summary>
    /// PKCE verification (RFC 7636), S256 only.
    /// </summary>
    public static class Pkce
    {
        /// <summary>Only this method. "plain" adds nothing when the verifier already travels over a secure channel.</summary>
        public const string MethodS256 = "S256";

        /// <summary>
        /// True when the challenge was produced from the verifier, SHA-256 over the verifier bytes.
        /// The comparison is constant time.
        /// </summary>
        public static bool IsValid(string codeVerifier, string codeChallenge)
        {
            // A malformed verifier fails before any hashing, so an invalid one never matches even
            // a forged challenge.
            if (!IsValidVerifier(codeVerifier) || string.IsNullOrEmpty(codeChallenge))
                return false;
            using (var sha256 = SHA256.Create())
            {
                // ASCII is exact here because the verifier check already limited it to unreserved
                // ASCII characters.
                var expected = Base64UrlEncoder.Encode(sha256.ComputeHash(Encoding.ASCII.GetBytes(codeVerifier)));
                // A challenge with padding or other base64 alphabet simply differs from the
                // unpadded URL-safe form and fails.
                return fixedTimeEquals(expected, codeChallenge);
            }
        }

        /// <summary>A verifier the way a caller has to make one: 32 random bytes, unpadded URL safe base64, 43 characters.</summary>
        public static string CreateVerifier()
        {
            // 32 bytes encode to 43 characters, the minimum length IsValidVerifier accepts.
            return RandomValue();
        }

        /// <summary>The challenge for a verifier, SHA-256 over the verifier bytes, unpadded URL safe base64.</summary>
        public static string CreateChallenge(string codeVerifier)
        {
            // Unlike IsValid this does not check the verifier first; a null verifier makes
            // GetBytes throw.
            using (var sha256 = SHA256.Create())
                return Base64UrlEncoder.Encode(sha256.ComputeHash(Encoding.ASCII.GetBytes(codeVerifier)));
        }

        /// <summary>32 bytes from the runtime's cryptographic random source, unpadded URL safe base64.</summary>
        public static string RandomValue()
        {
            // Example: 32 bytes are 256 bits and encode to ceil(32*4/3) = 43 characters without
            // padding.
            var bytes = new byte[32];
            using (var rng = RandomNumberGenerator.Create())
                rng.GetBytes(bytes);
            return Base64UrlEncoder.Encode(bytes);
        }

        /// <summary>Constant time string equality, for verifiers and state as much as challenges.</summary>
        public static bool FixedTimeEquals(string a, string b)
        {
            // Null never equals anything, including another null.
            return a != null && b != null && fixedTimeEquals(a, b);
        }

        /// <summary>RFC 7636 section 4.1: 43 to 128 characters from the unreserved set.</summary>
        public static bool IsValidVerifier(string codeVerifier)
        {
            // Uses ordinal character ranges rather than char.IsLetter, so non-ASCII letters are
            // rejected.
            return codeVerifier != null && codeVerifier.Length >= 43 && codeVerifier.Length <= 128 && codeVerifier.All(c => (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || c == '-' || c == '.' || c == '_' || c == '~');
        }

        /// <summary>A challenge is the SHA-256 digest in unpadded URL safe base64, a fixed 43 characters.</summary>
        public static bool IsValidChallenge(string codeChallenge)
        {
            // Example: a 32-byte SHA-256 digest encodes to exactly 43 characters, with no '='
            // padding.
            return codeChallenge != null && codeChallenge.Length == 43 && codeChallenge.All(c => (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || c == '-' || c == '_');
        }

        private static bool fixedTimeEquals(string a, string b)
        {
            // Only the length leaks through timing; the contents are compared without an early
            // exit.
            if (a.Length != b.Length)
                return false;
            var diff = 0;
            for (var i = 0; i < a.Length; i++)
                diff |= a[i] ^ b[i];
            return diff == 0;
        }
    }
}
