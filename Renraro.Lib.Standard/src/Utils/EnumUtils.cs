/*
 * Lists enum names and integer values and joins either into one string; a null separator joins the
 * items with no separator.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.Utils
{
    public static class EnumUtils
    {
        public static List<string> GetNames( Type enumType ) => Enum.GetNames( enumType ).ToList();

        /// <summary>
        /// Cast&lt;int&gt; unboxes each value, which throws InvalidCastException for enums whose
        /// underlying type is not int.
        /// </summary>
        public static List<int> GetIntValues( Type enumType ) => Enum.GetValues( enumType ).Cast<int>().ToList();

        public static string GetValuesAsJoinedString( Type enumType, string separator = ", " ) =>
            string.Join( separator ?? "", GetNames( enumType ) );

        public static string GetIntValuesAsJoinedString( Type enumType, string separator = ", " ) =>
            string.Join( separator ?? "", GetIntValues( enumType ) );
    }
}
