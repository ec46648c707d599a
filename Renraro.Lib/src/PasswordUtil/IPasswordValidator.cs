/*
 * Validates a typed and retyped pair, or a password against requirement settings, credentials and
 * type, and checks a password against a hash.
 */
using Renraro.Model;

namespace Renraro.PasswordUtil
{
    public interface IPasswordValidator
    {
        void ValidatePassword(string clearTextPassword, string retypedClearTextPassword);

        void ValidatePassword(PasswordRequirementsSettings requirementSettings, UserCredentials credentials, string password, PasswordType passwordType);
        bool CheckPasswordAgainstKey(string clearTextPassword, HashedPassword hashedPassword);

    }
}
