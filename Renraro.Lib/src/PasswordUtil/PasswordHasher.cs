/*
 * Derives password keys with PBKDF2 over SHA-256 and checks passwords against stored keys.
 * HashPassword draws a fresh 32-byte random salt, derives a 16-byte key over 10000 iterations and
 * returns both as Base64 text in a HashedPassword. CheckPasswordAgainstKey decodes the stored salt
 * and key, derives a key from the candidate with that same salt and compares the bytes. One shared
 * instance is reached through Instance.
 */
using Renraro.Model;

using System;
using System.Collections;
using System.Security.Cryptography;
using System.Text;

namespace Renraro.PasswordUtil;

public class PasswordHasher : IPasswordHasher
{
    /// <summary>
    /// Verification re-derives with this count, so changing it, the hash algorithm or the 16-byte
    /// key length makes every stored key stop matching.
    /// </summary>
    private const int cIterations = 10000;
    
    public static IPasswordHasher Instance => _instance.Value;
    
    static System.Lazy<IPasswordHasher> _instance = new System.Lazy<IPasswordHasher>(() => new PasswordHasher());
    static RandomNumberGenerator random = RandomNumberGenerator.Create();

    
    private PasswordHasher()
    {
    }

    public HashedPassword HashPassword(string clearTextPassword)
    {
        HashedPassword hashedPassword = hashPassword(clearTextPassword);
        return hashedPassword;
    }

    public bool CheckPasswordAgainstKey(string clearTextOrHashedPassword, HashedPassword hashedPassword)
    {
        bool result = false;
        // A null candidate or stored hash returns false without hashing. Invalid Base64 in the
        // stored values makes the decode throw a FormatException.
        if (clearTextOrHashedPassword != null && hashedPassword != null)
        {
            byte[] salt;
            byte[] key;
            getSaltAndKeyFromHashedPassword(hashedPassword, out salt, out key);

            var hashdClearTextPassword = hashWithSalt(clearTextOrHashedPassword, salt);
            result = StructuralComparisons.StructuralEqualityComparer.Equals(key, hashdClearTextPassword);
        }

        return result;
    }

    private static void getSaltAndKeyFromHashedPassword(HashedPassword hashedPassword, out byte[] salt, out byte[] key)
    {
        salt = base64ToByteArray(hashedPassword.SaltBase64);
        key = base64ToByteArray(hashedPassword.KeyBase64);
    }

    private static HashedPassword hashPassword(string clearTextPassword)
    {
        // generate a key based on clear text password and a random salt
        var salt = getSalt();
        string saltBase64 = byteArrayToBase64String(salt);
        var pbkdf2 = hashWithSalt(clearTextPassword, salt);
        string keyBase64 = byteArrayToBase64String(pbkdf2);

        var hashedPassword = new HashedPassword(saltBase64, keyBase64);

        return hashedPassword;
    }

    private static byte[] hashWithSalt(string clearTextPassword, byte[] salt)
    {
        using Rfc2898DeriveBytes rfc2898DeriveBytes = new Rfc2898DeriveBytes(clearTextPassword ?? "",
            salt, cIterations, HashAlgorithmName.SHA256);
        // The 16-byte key encodes to 24 Base64 characters, and the 32-byte salt to 44.
        var key = rfc2898DeriveBytes.GetBytes(16);
        
        return key;
    }

    private static string byteArrayToBase64String(byte[] key)
    {
        string base64String = Convert.ToBase64String(key);
        return base64String;
    }

    private static byte[] base64ToByteArray(string base64String)
    {
        var key = Convert.FromBase64String(base64String);
        return key;
    }

    private static byte[] getSalt()
    {
        var data = new byte[32];
        random.GetBytes(data);

        return data;
    }
}
