/*
 * Checks passwords in two ways. The instance methods throw on failure: one enforces fixed sign-up
 * rules and stops at the first broken rule, the other checks a login against stored credentials
 * and then the change-required flag and expiry. The static ValidatePasswordComplexity and
 * ValidatePasswordMatch read limits from settings and return every broken rule as a list of
 * PasswordRequirementError. Hash checks go through an IPasswordHasher and time through a
 * TimeProvider, and the internal constructor accepts either one.
 */
using System.Linq;
using System.Security.Cryptography;

using Renraro.Lib.Exceptions;
using Renraro.Localization;
using Renraro.Model;
using System.Collections.Generic;
using System;

namespace Renraro.PasswordUtil;

public class PasswordValidator : IPasswordValidator
{
    private readonly IPasswordHasher _passwordHasher;
    private readonly TimeProvider _timeProvider = TimeProvider.System;

    /// <summary>
    /// These fixed bounds apply only to the two-string ValidatePassword. The settings-based checks
    /// use MinimumLength and have no upper bound.
    /// </summary>
    const int minPasswordLength = 8;
    const int maxPasswordLength = 30;

    /// <summary>
    /// Lazily builds the shared validator with the shared PasswordHasher and the system clock.
    /// </summary>
    static System.Lazy<IPasswordValidator> _instance = new System.Lazy<IPasswordValidator>(()
        => new PasswordValidator(PasswordHasher.Instance));

    public static IPasswordValidator Instance => _instance.Value;

    // For/used by the unit tests
    internal PasswordValidator(IPasswordHasher passwordHasher, TimeProvider timeProvider = null)
    {
        ArgumentValidation.ThrowIfNull(passwordHasher, nameof(passwordHasher));
        _passwordHasher = passwordHasher;

        // A null clock falls back to the system clock, so callers may leave the argument out.
        _timeProvider = timeProvider ?? TimeProvider.System;
    }

    public bool CheckPasswordAgainstKey(string clearTextPassword, HashedPassword hashedPassword)
    {
        return _passwordHasher.CheckPasswordAgainstKey(clearTextPassword, hashedPassword);
    }

    /// <summary>
    /// Rules run in a fixed order and the first failure throws, so only one problem is reported at
    /// a time. For example, "abcdefgh" passes the length and space checks and fails on the missing
    /// uppercase letter. The retype comparison runs last, so a mismatch is reported only once the
    /// password itself passes.
    /// </summary>
    public void ValidatePassword(string clearTextPassword, string retypedClearTextPassword)
    {
        if (string.IsNullOrEmpty(clearTextPassword))
        {
            throw new PasswordValidationException(PasswordValidateExceptionKind.PasswordEmpty, LOC.TEXT(LOC.ID._1847_PLEASE_SPECIFY_PASSWORD));
        }

        if (clearTextPassword.Length < minPasswordLength)
        {
            throw new PasswordValidationException(PasswordValidateExceptionKind.PasswordTooShort,
                LOC.TEXT(LOC.ID._1846_PASSWORD_LENGTH_MUST_BE_0_OR_MORE, minPasswordLength));
        }

        if (clearTextPassword.Length > maxPasswordLength)
        {
            throw new PasswordValidationException(PasswordValidateExceptionKind.PasswordTooLong,
                LOC.TEXT(LOC.ID._1845_PASSWORD_LENGTH_MUST_BE_0_OR_LESS, maxPasswordLength));
        }

        // Only the space character is rejected here, so tabs and other whitespace pass.
        // ValidatePasswordComplexity instead rejects anything char.IsWhiteSpace matches.
        if (clearTextPassword.Contains(' '))
        {
            throw new PasswordValidationException(PasswordValidateExceptionKind.PasswordMayNotContainSpaces,
                LOC.TEXT(LOC.ID._1849_PASSWORD_MAY_NOT_CONTAIN_SPACES));
        }

        if (!clearTextPassword.Any(c => Char.IsUpper(c)))
        {
            throw new PasswordValidationException(PasswordValidateExceptionKind.PasswordMustContainAtLeastOneUpperCaseLetter,
                LOC.TEXT(LOC.ID._1853_PASSWORD_MUST_CONTAIN_AT_LEAST_ONE_UPPERCASE_LETTER));
        }

        if (!clearTextPassword.Any(c => Char.IsLower(c)))
        {
            throw new PasswordValidationException(PasswordValidateExceptionKind.PasswordMustContainAtLeastOneLowerCaseLetter,
                LOC.TEXT(LOC.ID._1851_PASSWORD_MUST_CONTAIN_AT_LEAST_ONE_LOWERCASE_LETTER));
        }

        // Any non-letter counts, digit or symbol, so "Abcdefg1" and "Abcdefg!" both pass.
        if (!clearTextPassword.Any(c => !char.IsLetter(c)))
        {
            throw new PasswordValidationException(PasswordValidateExceptionKind.PasswordMustContainAtLeastOneDigitOrSpecialCharacter,
                LOC.TEXT(LOC.ID._2850_PASSWORD_MUST_CONTAIN_AT_LEAST_ONE_DIGIT_OR_SPECIAL_CHARACTER));
        }

        // A null retype never equals the non-empty password, so it fails here.
        if (string.Equals(clearTextPassword, retypedClearTextPassword, StringComparison.InvariantCulture) == false)
        {
            throw new PasswordValidationException(PasswordValidateExceptionKind.PasswordAndRetypedPasswordMustMatch,
                LOC.TEXT(LOC.ID._1854_PASSWORD_AND_RETYPED_PASSWORD_MUST_MATCH));
        }
    }

    /// <summary>
    /// Runs only when expiry is enabled and the user isn't exempt. Days is the whole-day part of
    /// the gap, and Math.Abs treats a future change date the same way. With ExpiryAfterDays 90, a
    /// gap of 90 days and 23 hours gives 90 and passes, while 91 days throws
    /// PasswordExpiredException.
    /// </summary>
    internal void validatePasswordExpiry(PasswordRequirementsSettings requirementSettings, UserCredentials credentials)
    {
        if (requirementSettings.ExpiryEnabled && credentials.PasswordNeverExpires == false)
        {
            int noOfDays = Math.Abs((_timeProvider.GetUtcNow() - credentials.PasswordLastChanged).Days);

            if (noOfDays > requirementSettings.ExpiryAfterDays)
            {
                throw new PasswordExpiredException(credentials.UserId);
            }
        }
    }

    internal void validatePasswordChangeRequired(UserCredentials credentials)
    {
        if (credentials.ChangePasswordRequired)
        {
            throw new PasswordChangeRequiredException(credentials.UserId);
        }
    }

    /// <summary>
    /// PlainText is hashed with the stored salt and compared as bytes. Encrypted is compared as
    /// text with OldHashedPassword, and Hashed as text with the stored Base64 key. Any other
    /// PasswordType throws ArgumentOutOfRangeException before any comparison.
    /// </summary>
    internal void validatePasswordsMatch(UserCredentials credentials, string password, PasswordType passwordType)
    {
        bool passwordMatch;
        switch (passwordType)
        {
            case PasswordType.PlainText:
                passwordMatch = _passwordHasher.CheckPasswordAgainstKey(password, credentials.HashedPassword);
                break;
            case PasswordType.Encrypted:
                passwordMatch = password == credentials.OldHashedPassword;
                break;
            case PasswordType.Hashed:
                passwordMatch = password == credentials.HashedPassword.KeyBase64;
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(passwordType), passwordType, null);
        }

        if (!passwordMatch)
        {
            throw new PInvalidPasswordException(credentials.UserId);
        }
    }

    /// <summary>
    /// Because of this order, a wrong password always surfaces as PInvalidPasswordException. The
    /// change-required and expiry exceptions come only after the password matched, and a required
    /// change is reported before expiry.
    /// </summary>
    public void ValidatePassword(PasswordRequirementsSettings requirementSettings, UserCredentials credentials, string password, PasswordType passwordType)
    {
        ArgumentValidation.ThrowIfNull(credentials, nameof(credentials));
        ArgumentValidation.ThrowIfNull(requirementSettings, nameof(requirementSettings));

        validatePasswordsMatch(credentials, password, passwordType);
        validatePasswordChangeRequired(credentials);
        validatePasswordExpiry(requirementSettings, credentials);
    }

    /// <summary>
    /// Validates the password against the password requirement settings.
    /// </summary>
    /// <param name="requirementSettings">The password requirement settings.</param>
    /// <param name="password">The password to validate.</param>
    /// <returns>A list of errors. This list is empty if the password is valid</returns>
    public static IEnumerable<PasswordRequirementError> ValidatePasswordComplexity(PasswordRequirementsBaseSettings requirementSettings, string password)
    {
        // Every rule is checked and all failures are collected, not just the first. Null settings
        // return the empty list, so no rule applies.
        ArgumentValidation.ThrowIfNull(password, nameof(password));
        var errors = new List<PasswordRequirementError>();
        if (requirementSettings is null) return errors;

        // ----------- ERRORS ----------- 

        var minimumLength = requirementSettings.MinimumLength;
        // A MinimumLength of zero or less turns off both the empty and the length checks. An empty
        // password with MinimumLength 8 yields two errors, PasswordEmpty and PasswordTooShort.
        // Three spaces with MinimumLength 2 count as empty here and also fail the whitespace rule
        // below.
        if (minimumLength > 0 && string.IsNullOrWhiteSpace(password))
            errors.Add(new PasswordRequirementError
            {
                Kind = PasswordValidateExceptionKind.PasswordEmpty,
                Message = LOC.TEXT(LOC.ID._1847_PLEASE_SPECIFY_PASSWORD)
            });

        if (minimumLength > 0 && password.Length < minimumLength)
            errors.Add(new PasswordRequirementError
            {
                Kind = PasswordValidateExceptionKind.PasswordTooShort,
                Message = LOC.TEXT(LOC.ID._1846_PASSWORD_LENGTH_MUST_BE_0_OR_MORE, minimumLength)
            });

        if (password.Any(c => char.IsWhiteSpace(c)))
            errors.Add(new PasswordRequirementError
            {
                Kind = PasswordValidateExceptionKind.PasswordMayNotContainSpaces,
                Message = LOC.TEXT(LOC.ID._1849_PASSWORD_MAY_NOT_CONTAIN_SPACES)
            });

        // ----------- REQUIREMENTS -----------

        if (requirementSettings.RequireUppercase && !password.Any(c => char.IsUpper(c)))
            errors.Add(new PasswordRequirementError
            {
                Kind = PasswordValidateExceptionKind.PasswordMustContainAtLeastOneUpperCaseLetter,
                Message = LOC.TEXT(LOC.ID._1853_PASSWORD_MUST_CONTAIN_AT_LEAST_ONE_UPPERCASE_LETTER)
            });

        if (requirementSettings.RequireLowercase && !password.Any(c => char.IsLower(c)))
            errors.Add(new PasswordRequirementError
            {
                Kind = PasswordValidateExceptionKind.PasswordMustContainAtLeastOneLowerCaseLetter,
                Message = LOC.TEXT(LOC.ID._1851_PASSWORD_MUST_CONTAIN_AT_LEAST_ONE_LOWERCASE_LETTER)
            });

        // char.IsNumber also counts Unicode numerals beyond 0 to 9, such as superscript digits.
        if (requirementSettings.RequireNumbers && !password.Any(c => char.IsNumber(c)))
            errors.Add(new PasswordRequirementError
            {
                Kind = PasswordValidateExceptionKind.PasswordMustContainAtLeastOneDigit,
                Message = LOC.TEXT(LOC.ID._1850_PASSWORD_MUST_CONTAIN_AT_LEAST_ONE_DIGIT)
            });

        // Only the ASCII punctuation listed in this string counts, so a symbol such as € does not
        // meet the rule.
        if (requirementSettings.RequireSpecialCharacters && !password.Any(c => "!\"#$%&'()*+,-./:;<=>?@[\\]^_`{|}~".Contains(c)))
            errors.Add(new PasswordRequirementError
            {
                Kind = PasswordValidateExceptionKind.PasswordMustContainAtLeastOneSpecialCharacter,
                Message = LOC.TEXT(LOC.ID._1852_PASSWORD_MUST_CONTAIN_AT_LEAST_ONE_SPECIAL_CHARACTER)
            });

        return errors;
    }

    /// <summary>
    /// Returns the complexity errors, followed by a mismatch error when the two strings differ
    /// under an invariant-culture comparison. With null settings the complexity list is empty and
    /// the match is never checked, so the result is empty.
    /// </summary>
    public static IEnumerable<PasswordRequirementError> ValidatePasswordMatch(PasswordRequirementsBaseSettings requirementSettings, string password, string retypedPassword)
    {
        ArgumentValidation.ThrowIfNull(password, nameof(password));
        ArgumentValidation.ThrowIfNull(retypedPassword, nameof(retypedPassword));

        var errors = new List<PasswordRequirementError>(ValidatePasswordComplexity(requirementSettings, password));
        if (requirementSettings is null)
            return errors;

        // The match is checked only when MinimumLength is zero or more.
        if (requirementSettings.MinimumLength >= 0 && !string.Equals(password, retypedPassword, StringComparison.InvariantCulture))
            errors.Add(new PasswordRequirementError
            {
                Kind = PasswordValidateExceptionKind.PasswordAndRetypedPasswordMustMatch,
                Message = LOC.TEXT(LOC.ID._1854_PASSWORD_AND_RETYPED_PASSWORD_MUST_MATCH)
            });

        return errors;
    }
}
