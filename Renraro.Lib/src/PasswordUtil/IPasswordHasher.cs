/*
 * Turns a clear-text password into a HashedPassword and checks a clear-text password against one.
 */
using Renraro.Model;

namespace Renraro.PasswordUtil
{
    public interface IPasswordHasher
    {
        HashedPassword HashPassword(string clearTextPassword);

        bool CheckPasswordAgainstKey(string clearTextPassword, HashedPassword hashedPassword);
    }
}
