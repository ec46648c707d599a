/*
 * Builds CSV reading settings from two slash-separated strings. Parse starts from the defaults:
 * semicolon delimiter, comma decimal, dot thousands, day-month-year dates and headers on.
 * parseOptions then overwrites them one field at a time in a fixed positional order, and
 * parseColumnsType fills one column type per segment. Each positional step stops at the first
 * missing segment. A culture keyword at position 0 or 1 ends parsing at once, so any later
 * segments are ignored.
 */
using System.Linq;
using Renraro.Utils;

namespace Renraro.IO
{
    public class PCsvOptions
    {
        public char Delimiter = ';';
        public bool HeadersOnFirstRow = true;
        public char DecimalSeparator = ',';
        public char ThousandsSeparator = '.';
        public char? Qualifier = null;
        public string DateFormat = "d-M-yyyy";
        /// <summary>
        /// After Parse this holds one entry per slash-separated segment of the columns-type string,
        /// so it is never null there; an empty string still splits into one segment.
        /// </summary>
        public PFixedWidthOptions.ColumnType[] ColumnsType = null;

        public static PCsvOptions Parse(string options, string columnsType = "")
        {
            PCsvOptions csvOptions = new PCsvOptions();
            parseOptions(options, csvOptions);
            parseColumnsType(columnsType, csvOptions);
            return csvOptions;
        }

        private static void parseColumnsType(string columnsTypeString, PCsvOptions csvOptions)
        {
            // Each segment that does not parse, case-insensitively, as a ColumnType becomes
            // ColumnType.A; for example "" yields one A and "/" yields two.
            var columnsTypeParts = columnsTypeString.Split('/');
            csvOptions.ColumnsType = columnsTypeParts
                .Select(x => System.Enum.TryParse<PFixedWidthOptions.ColumnType>(x, true, out var result) ? result : PFixedWidthOptions.ColumnType.A)
                .ToArray();
        }

        private static void parseOptions(string options, PCsvOptions csvOptions)
        {
            if (string.IsNullOrEmpty(options))
            {
                return;
            }

            // Positions are: 0 headers flag or culture, 1 delimiter or culture, 2 qualifier, 3
            // decimal separator, 4 onward date format; for example 0/,/"/./yyyy/MM/dd gives no
            // headers, comma delimiter, double-quote qualifier, dot decimal and date format
            // yyyy/MM/dd.
            string[] parts = options.Split('/');
            string value = "";

            if (!tryGetArrayValue(parts, 0, ref value))
            {
                return;
            }

            if (tryQuick(value, csvOptions))
            {
                return;
            }

            // Only "0" or "false" in any case turns headers off; any other value that is not a
            // culture keyword leaves the default true.
            if (value == "0" || value.ToLower() == "false")
            {
                csvOptions.HeadersOnFirstRow = false;
            }

            if (!tryGetArrayValue(parts, 1, ref value))
            {
                return;
            }

            if (tryQuick(value, csvOptions))
            {
                return;
            }

            // An empty segment keeps the current value, so 1//' keeps the semicolon delimiter and
            // sets the qualifier to an apostrophe; after escaping, a typed \t is one real tab
            // character and passes the length check.
            value = escape(value);
            if (value.Length > 1)
            {
                throw new System.Exception("CSV Delimiter cannot be longer than 1 character");
            }
            if (value.Length == 1)
            {
                csvOptions.Delimiter = value[0];
            }

            if (!tryGetArrayValue(parts, 2, ref value))
            {
                return;
            }

            value = escape(value);
            if (value.Length > 1)
            {
                throw new System.Exception("CSV Qualifier cannot be longer than 1 character");
            }
            if (value.Length == 1)
            {
                csvOptions.Qualifier = value[0];
            }

            if (!tryGetArrayValue(parts, 3, ref value))
            {
                return;
            }

            value = escape(value);
            if (value.Length > 1)
            {
                throw new System.Exception("CSV DecimalSeparator cannot be longer than 1 character");
            }
            if (value.Length == 1)
            {
                csvOptions.DecimalSeparator = value[0];
            }

            // Everything from position 4 on is joined again with slashes, because a date format
            // may itself contain the separator.
            if (!tryGetAllLastArrayValuesMerged(parts, 4, ref value))
            {
                return;
            }
            csvOptions.DateFormat = value;
        }

        private static string escape(string value)
        { 
            // Turns the two-character sequences backslash-t, backslash-n and backslash-r into tab,
            // line feed and carriage return, so that these characters can be written in the
            // options string.
            return value.Replace("\\t", "\t").Replace("\\n", "\n").Replace("\\r", "\r");
        }

        /// <summary>
        /// Returns true for a culture preset, which tells parseOptions to stop. "da" keeps the
        /// current values and "us" switches to comma delimiter, dot decimal and month-day-year
        /// dates. Matching ignores case, and a headers flag already read at position 0 stays as it
        /// was.
        /// </summary>
        private static bool tryQuick(string culture, PCsvOptions csvOptions)
        {
            culture = culture.ToLower();

            if (culture == "da")
            {
                return true;
            }

            if (culture == "us")
            {
                csvOptions.Delimiter = ',';
                csvOptions.DecimalSeparator = '.';
                csvOptions.DateFormat = "M-d-yyyy";
                return true;
            }

            return false;
        }

        private static bool tryGetArrayValue(string[] array, int index, ref string value)
        {
            // An index out of range returns false and leaves value untouched, which is how
            // parseOptions detects the end of input.
            if (index >= array.Length || index < 0)
            {
                return false;
            }

            value = array[index];
            return true;
        }

        private static bool tryGetAllLastArrayValuesMerged(string[] array, int index, ref string value)
        {
            if (index >= array.Length || index < 0)
            {
                return false;
            }

            value = "";
            // A slash is added only when text has already been collected, so an empty first
            // segment loses its slash: segments "" and "MM" give "MM".
            for (int i = index; i < array.Length; i++)
            {
                if (value.Length > 0)
                {
                    value += "/";
                }
                value += array[i];
            }
            return true;
        }
    }
}
