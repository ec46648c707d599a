/*
 * Exception for a broken password rule that carries the rule's PasswordValidateExceptionKind, so
 * callers can branch on Kind rather than on the localized message.
 */
using System;

namespace Renraro.PasswordUtil;

public class PasswordValidationException : Exception
{
    public readonly PasswordValidateExceptionKind Kind;

    public PasswordValidationException(PasswordValidateExceptionKind kind, string message) : base(message)
    {
        Kind = kind;
    }
}
