/*
 * Reasons a password fails validation, one per rule: empty, length bounds, no spaces, required
 * character classes, and mismatch with the retyped password.
 */
namespace Renraro.PasswordUtil
{
    public enum PasswordValidateExceptionKind
    {
        PasswordEmpty,
        PasswordTooShort,
        PasswordTooLong,
        PasswordMayNotContainSpaces,
        PasswordMustContainAtLeastOneUpperCaseLetter,
        PasswordMustContainAtLeastOneLowerCaseLetter,
        PasswordMustContainAtLeastOneDigit,
        PasswordMustContainAtLeastOneSpecialCharacter,
        PasswordMustContainAtLeastOneDigitOrSpecialCharacter,
        PasswordAndRetypedPasswordMustMatch,
    }
}
