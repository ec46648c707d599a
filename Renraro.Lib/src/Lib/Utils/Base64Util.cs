/*
 * Thin wrapper over Convert.ToBase64String; a null array throws ArgumentNullException.
 */
using System;

namespace Renraro.Lib.Utils
{
    public static class Base64Util
    {
        public static string ByteArrayToBase64(byte[] bytes)
        {
            return Convert.ToBase64String(bytes);
        }
    }
}
