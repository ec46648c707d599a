using System;
using System.IO;

namespace Renraro.Utils
{
    /// <summary>
    /// File name cleaning for BinaryFileNameBuilder (006 has the same helper nested in VariousUtils,
    /// which 010 cannot reference).
    /// </summary>
    public static class StringUtils
    {
        /// <summary>
        /// Control characters are removed; other characters invalid in a file name are replaced by
        /// replaceChar, or removed when it is null. Null or empty input comes back unchanged.
        /// </summary>
        public static string GetFileNameWithoutIllegalCharacters(string fileName, char? replaceChar)
        {
            if (String.IsNullOrEmpty(fileName)) return fileName;

            foreach (char invalidChar in Path.GetInvalidFileNameChars())
            {
                if (Char.IsControl(invalidChar) || !replaceChar.HasValue)
                    fileName = fileName.Replace(invalidChar.ToString(), "");
                else
                    fileName = fileName.Replace(invalidChar, replaceChar.Value);
            }

            return fileName;
        }
    }
}
