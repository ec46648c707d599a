/*
 * Every emptiness check calls ThrowIfNull first, so null input always yields ArgumentNullException
 * and emptiness yields ArgumentException. Both exceptions carry paramName.
 */
using System;
using System.Collections;

namespace Renraro.Lib.Exceptions
{
    /// <summary>
    /// Guard clauses for method arguments. A given message replaces the default one.
    /// </summary>
    public static class ArgumentValidation
    {
        public static void ThrowIfNull(object value, string paramName, string message = null)
        {
            if (value == null)
                throw message == null ? new ArgumentNullException(paramName) : new ArgumentNullException(paramName, message);
        }

        public static void ThrowIfNullOrEmpty(string value, string paramName, string message = null)
        {
            // The null check runs first, so value.Length never dereferences null: null gives
            // ArgumentNullException, and "" gives ArgumentException.
            ThrowIfNull(value, paramName, message);
            if (value.Length == 0)
                throw new ArgumentException(message ?? "The value cannot be empty.", paramName);
        }

        public static void ThrowIfNullOrEmpty(ICollection value, string paramName = null, string message = null)
        {
            ThrowIfNull(value, paramName, message);
            if (value.Count == 0)
                throw new ArgumentException(message ?? "The collection cannot be empty.", paramName);
        }

        public static void ThrowIfNullOrEmpty(Guid? value, string paramName, string message = null)
        {
            // Boxing a Guid? that has no value gives a null reference, which ThrowIfNull catches,
            // so .Value below cannot fail. A Guid.Empty passes this check and is caught by the
            // next one.
            ThrowIfNull(value, paramName, message);
            if (value.Value == Guid.Empty)
                throw new ArgumentException(message ?? "The value cannot be an empty Guid.", paramName);
        }

        public static void ThrowIfNullOrWhitespace(string value, string paramName, string message = null)
        {
            ThrowIfNull(value, paramName, message);
            // After the null check, this check catches only "" and whitespace-only text such as "
            // \t".
            if (string.IsNullOrWhiteSpace(value))
                throw new ArgumentException(message ?? "The value cannot be empty or white space.", paramName);
        }

        public static void ThrowIfLessThan(int value, int minimum, string paramName)
        {
            // The minimum is inclusive: with a minimum of 0, the value 0 passes and -1 throws.
            if (value < minimum)
                throw new ArgumentOutOfRangeException(paramName, value, $"The value must be at least {minimum}.");
        }
    }
}
