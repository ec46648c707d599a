/*
 * Form a password is held in: plain text, encrypted, or hashed.
 */
namespace Renraro.PasswordUtil
{
    public enum PasswordType
    {
        PlainText,
        Encrypted,
        Hashed
    }
}
