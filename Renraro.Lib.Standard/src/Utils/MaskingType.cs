using System;

namespace Renraro.Utils
{
    /// <summary>
    /// Lists the available ways to mask a string, wrapping the sensitive parts with "masking" characters (for now always an asterisk)
    /// </summary>
    public enum MaskingType
    {
        /// <summary>
        /// Masks the entire string in a fixed fashion - it shows 8 asterisks regardless of the length of the string
        /// </summary>
        FullyLength8,
        /// <summary>
        /// Same as <see cref="FullyLength8"/>, but wraps the masked string in double quotes
        /// </summary>
        FullyLength8DoubleQuoted,
        /// <summary>
        /// String of <paramref name="length"/> is masked with 6 asterisks if the string is 10 or more characters, otherwise all the characters are masked (a string that is 9 characters long will be masked with 9 asterisks)
        /// </summary>
        Masked6And4Length30
    }
}
