using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace Renraro.Utils
{
  /// <summary>
  /// String hashing to Base64 and combining of ordered hash codes. The int results are for
  /// in-memory use only.
  /// </summary>
  public static class HashUtil
  {
    /// <summary>
    /// Creates a hash string (of 88 characters length) for the given input string
    /// Sha512 method will throw exception if any security-enhanced features are
    /// used and invoked: FIPS or LinkDemand
    /// </summary>
    /// <param name="inputString">Input string to evaluate</param>
    /// <returns>Base64 hashed string (88 characters length)</returns>
    public static string ComputeSha512Hash(this string inputString)
    {
      // A 64-byte digest in Base64 is 88 characters, including two '=' padding characters.
      return ComputeHash(SHA512.Create(), inputString);
    }

    /// <summary>
    /// Creates a hash string (of 44 characters length) for the given input string
    /// Sha256 method will throw exception if any security-enhanced features are
    /// used and invoked: FIPS or LinkDemand
    /// </summary>
    /// <param name="inputString">Input string to evaluate</param>
    /// <returns>Base64 hashed string (44 characters length)</returns>
    public static string ComputeSha256Hash(this string inputString)
    {
      // A 32-byte digest in Base64 is 44 characters, including one '=' padding character.
      return ComputeHash(SHA256.Create(), inputString);
    }

    /// <summary>
    /// Creates a hash string for the given input string
    /// </summary>
    /// <param name="algorithm">Disposable cryptographic instance to work with</param>
    /// <param name="inputString">Input string to evaluate</param>
    /// <returns>Base64 hashed string</returns>
    private static string ComputeHash(HashAlgorithm algorithm, string inputString)
    {
      // The algorithm instance is disposed here even when the input check throws afterwards? No:
      // it throws before the using, so the instance is left undisposed in that case.
      if (algorithm == null) { throw new ArgumentNullException(nameof(algorithm)); }
      if (inputString == null) { throw new ArgumentNullException(nameof(inputString)); }

      using (algorithm) //The Using block will automatically call the dispose method at the end of the block, so calling algorithm.Dispose() is not explicitly needed
      {
        // The input is hashed as UTF-8, so the same text gives the same digest regardless of
        // platform encoding.
        byte[] data = algorithm.ComputeHash(Encoding.UTF8.GetBytes(inputString));

        return Convert.ToBase64String(data);
      }
    }

    /// <summary>
    /// Returns a hash code for a sequence of objects, combining the hash
    /// code of each element in order.
    /// </summary>
    /// <param name="elements">The sequence of elements to combine.</param>
    /// <returns>
    /// A 32-bit signed hash code calculated from the supplied elements.
    /// </returns>
    public static int GetHashCodeForIEnumerable<T>(this IEnumerable<T> elements)
    {
      // Overflow wraps silently. Without unchecked, a checked build would throw on large
      // sequences.
      unchecked {
        int hash = 757602046;

        // Order matters: [1,2] and [2,1] give different hashes. An empty sequence returns the seed
        // unchanged. A null sequence throws.
        foreach (var element in elements) {
          // Null elements contribute 0, so [null] and [0] hash the same for value types boxed as
          // object.
          hash = (hash * 31) + (element == null ? 0 : element.GetHashCode());
        }

        return hash;
      }
    }

    /// <summary>
    /// Combines the given hashcodes by mixing them alternately into two
    /// running bit-shift hashes, which are combined at the end.
    /// </summary>
    /// <param name="hashCodes">The existing hash codes to combine.</param>
    public static int CombineHashCodes(IEnumerable<int> hashCodes)
    {
      unchecked {
        int evenHash = 352654597;
        int oddHash = evenHash;
        int index = 0;
        // Even-indexed codes feed evenHash and odd-indexed codes feed oddHash, so swapping two neighbours
        // changes the result.
        foreach (int i in hashCodes) {
          if (index % 2 == 0)
            evenHash = (evenHash << 5) + evenHash + (evenHash >> 27) ^ i;
          else
            oddHash = (oddHash << 5) + oddHash + (oddHash >> 27) ^ i;
          ++index;
        }
        // For an empty input this is simply seed + seed * 1566083941, computed with wraparound.
        return evenHash + oddHash * 1566083941;
      }
    }

    /// <summary>
    /// Combines two values to produce a new hash code value.
    /// </summary>
    /// <param name="h1">The first hash code to combine with another hashcode.</param>
    /// <param name="h2">The second hash code to combine with another hashcode.</param>
    /// <returns>
    /// The combined hashed code.
    /// </returns>
    public static int CombineHashCodes(int h1, int h2)
    {
      unchecked {
        // The result is h1*33 XOR h2, so combining is not symmetric: (1,2) gives 35, while (2,1)
        // gives 64^1 = 65.
        return ((h1 << 5) + h1) ^ h2;
      }
    }

    /// <summary>
    /// Combines three values to produce a new hash code value.
    /// </summary>
    /// <param name="h1">The first hash code to combine with other hashcodes.</param>
    /// <param name="h2">The second hash code to combine with other hashcodes.</param>
    /// <param name="h3">The third hash code to combine with other hashcodes.</param>
    /// <returns>
    /// The combined hash code.
    /// </returns>
    public static int CombineHashCodes(int h1, int h2, int h3)
    {
      // The values fold from the left, so for (a, b, c) the result is Combine(Combine(a, b), c).
      return CombineHashCodes(CombineHashCodes(h1, h2), h3);
    }

    /// <summary>
    /// Combines four values to produce a new hash code value.
    /// </summary>
    /// <param name="h1">The first hash code to combine with other hashcodes.</param>
    /// <param name="h2">The second hash code to combine with other hashcodes.</param>
    /// <param name="h3">The third hash code to combine with other hashcodes.</param>
    /// <param name="h4">The fourth hash code to combine with other hashcodes.</param>
    /// <returns>The combined hash code.</returns>
    public static int CombineHashCodes(int h1, int h2, int h3, int h4)
    {
      return CombineHashCodes(CombineHashCodes(h1, h2, h3), h4);
    }

    /// <summary>
    /// Combines five values to produce a new hash code value.
    /// </summary>
    /// <param name="h1">The first hash code to combine with other hashcodes.</param>
    /// <param name="h2">The second hash code to combine with other hashcodes.</param>
    /// <param name="h3">The third hash code to combine with other hashcodes.</param>
    /// <param name="h4">The fourth hash code to combine with other hashcodes.</param>
    /// <param name="h5">The fifth hash code to combine with other hashcodes.</param>
    /// <returns>The combined hash code.</returns>
    public static int CombineHashCodes(int h1, int h2, int h3, int h4, int h5)
    {
      return CombineHashCodes(CombineHashCodes(h1, h2, h3, h4), h5);
    }
  }
}
