using System;

namespace Renraro.Utils;

/// <summary>
/// Small value helpers the Tasks table code uses.
/// </summary>
public static class ValueExtensions
{
    /// <summary>
    /// The text cut to at most maxLength characters; null stays null.
    /// </summary>
    public static string Truncate(this string value, int maxLength) => value == null || value.Length <= maxLength ? value : value.Substring(0, maxLength);

    /// <summary>
    /// Applies the function to the value; with ?. it maps a value that is there.
    /// </summary>
    public static TResult Let<T, TResult>(this T value, Func<T, TResult> func) => func(value);
}
