/*
 * Internal contract (no access modifier) pairing password encryption with its reverse.
 */
namespace Renraro.PasswordUtil
{
    interface IPasswordEncrypter
    {
        string EncryptPassword(string password);
        string DecryptPassword(string encryptedPassword);
    }
}
