/*
 * Encrypts strings with AES-GCM into a Base64 package and reverses it. Encrypt draws a random
 * nonce, encrypts, and lays out nonce, ciphertext and tag in one buffer; Decrypt splits that
 * buffer at the same offsets, so both depend on the same size constants. IsEncrypted simply tries
 * Decrypt and reports whether it threw. Null or empty input passes through all three unchanged.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Renraro.Security;

/// <summary>
/// Provides encryption and decryption of string data using AES-GCM with a fixed key.
/// </summary>
public static class DataProtection
{
    private static readonly byte[] _key = Convert.FromBase64String("AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA=");

    private const int NonceSizeInBytes = 12;   // AES-GCM standard
    private const int TagSizeInBytes = 16;     // 128-bit auth tag

    /// <summary>
    /// Encrypts the given plain text using AES-GCM.
    /// </summary>
    /// <param name="plaintext">The string to encrypt.</param>
    /// <returns>Base64-encoded encrypted string.</returns>
    public static string Encrypt(string plaintext)
    {
        // Null and empty are returned as-is, matching Decrypt's check, so a round trip gives back
        // the same value.
        if (string.IsNullOrEmpty(plaintext))
        {
            return plaintext;
        }

        byte[] plaintextBytes = Encoding.UTF8.GetBytes(plaintext);
        byte[] nonce = new byte[NonceSizeInBytes];
        using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
        {
            // A fresh random nonce on every call makes the same plaintext encrypt differently each
            // time; the nonce travels in the package for Decrypt.
            rng.GetBytes(nonce);
        }

        // GCM output is as long as its input, so 5 UTF-8 bytes give a 12 + 5 + 16 = 33-byte
        // package, 44 Base64 characters.
        byte[] ciphertext = new byte[plaintextBytes.Length];
        byte[] tag = new byte[TagSizeInBytes];
        using (AesGcm aesGcm = new AesGcm(_key, TagSizeInBytes))
        {
            aesGcm.Encrypt(nonce, plaintextBytes, ciphertext, tag);
        }

        // Combine nonce + ciphertext + tag
        byte[] encryptedPackage = new byte[NonceSizeInBytes + ciphertext.Length + TagSizeInBytes];
        Buffer.BlockCopy(nonce, 0, encryptedPackage, 0, NonceSizeInBytes);
        Buffer.BlockCopy(ciphertext, 0, encryptedPackage, NonceSizeInBytes, ciphertext.Length);
        Buffer.BlockCopy(tag, 0, encryptedPackage, NonceSizeInBytes + ciphertext.Length, TagSizeInBytes);

        return Convert.ToBase64String(encryptedPackage);
    }


    /// <summary>
    /// Determines whether the given string is encrypted using <see cref="DataProtection"/> algorithm.
    /// </summary>
    /// <param name="value">The value to check.</param>
    /// <returns>
    /// <c>true</c> if the value is null or empty or can be successfully decrypted by <see cref="Decrypt"/>; otherwise, <c>false</c>.
    /// </returns>
    public static bool IsEncrypted(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return true;
        }

        try
        {
            // Any exception counts as not encrypted: bad Base64, a too-short package or a failed
            // tag check.
            Decrypt(value);
            return true;
        }
        catch
        {
            return false;
        }
    }



    /// <summary>
    /// Decrypts the given encrypted string using AES-GCM.
    /// </summary>
    /// <param name="encoded">Base64-encoded encrypted string.</param>
    /// <returns>Decrypted plain text string.</returns>
    public static string Decrypt(string encoded)
    {
        if (string.IsNullOrEmpty(encoded))
        {
            return encoded;
        }

        byte[] encryptedPackage = Convert.FromBase64String(encoded);

        byte[] nonce = new byte[NonceSizeInBytes];
        // A package shorter than 28 bytes gives a negative size here, and the allocation throws.
        byte[] ciphertext = new byte[encryptedPackage.Length - NonceSizeInBytes - TagSizeInBytes];
        byte[] tag = new byte[TagSizeInBytes];

        Buffer.BlockCopy(encryptedPackage, 0, nonce, 0, NonceSizeInBytes);
        Buffer.BlockCopy(encryptedPackage, NonceSizeInBytes, ciphertext, 0, ciphertext.Length);
        Buffer.BlockCopy(encryptedPackage, NonceSizeInBytes + ciphertext.Length, tag, 0, TagSizeInBytes);

        byte[] plaintextBytes = new byte[ciphertext.Length];
        using (AesGcm aesGcm = new AesGcm(_key, TagSizeInBytes))
        {
            // Throws a CryptographicException if the tag does not match, so altered or foreign
            // data never yields plaintext.
            aesGcm.Decrypt(nonce, ciphertext, tag, plaintextBytes);
        }

        return Encoding.UTF8.GetString(plaintextBytes);
    }
}
