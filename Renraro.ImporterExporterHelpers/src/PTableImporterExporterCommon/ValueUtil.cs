/*
 * Converts cell values to text in three ways. ToDisplay is for showing values, with null shown as
 * "(No value)" and dates reduced to ISO form. ToDebugDisplay makes line breaks and tabs visible.
 * ToImportString formats values for a given culture and escapes the multi-value separator, so the
 * text splits back into the same values.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Renraro.PTableImporterExporterCommon {
    public static class ValueUtil {
        // converts an Object to a string used for display
        public static string ToDisplay(object o) {
            if (o == null) {
                return "(No value)";
            } else if (o is double) {
                var d = (double)o;
                // Shows up to 15 decimals with no trailing zeros and no grouping, for example 2.50
                // gives "2.5". The decimal separator comes from the current culture.
                return d.ToString("0.###############");
            } else if (o is System.DateTime) {
                var dt = (System.DateTime)o;
                // The time of day is dropped, so 2020-03-04 15:30 shows as "2020-03-04".
                dt = dt.Date;
                return dt.ToString("yyyy-MM-dd");
            }
            else {
                return o.ToString();
            }
        }

        public static string ToDisplay(List<object> list) {
            // Elements are joined with ";" without escaping, unlike ToImportString, so a string
            // that contains ";" cannot be told apart from two values.
            var s = string.Join(";", list.Select(o => ToDisplay(o)));
            return s;
        }

        public static string ToDebugDisplay(object o) {
            var s = ToDisplay(o);
            s = s.Replace("\r", @"\r");
            s = s.Replace("\n", @"\n");
            s = s.Replace("\t", @"\t");
            return s;
        }

        public static string ToImportString(object o, CultureInfo culture) {
            if (o == null) {
                // Returns null rather than "(No value)", so that an empty value stays empty.
                return null;
            } else if (o is double) {
                var d = (double)o;
                return d.ToString("0.###############", culture.NumberFormat);
            } else if (o is System.DateTime) {
                var dt = (System.DateTime)o;
                dt = dt.Date;
                return dt.ToString(culture.DateTimeFormat.ShortDatePattern, culture.DateTimeFormat);
            }
            else if (o is string) {
                // escape value if it contains MultiValueSeparator
                var s = o.ToString();
                // For example, "a;b" becomes "a\;b", so the separator is not read as a boundary
                // between values.
                s = s.Replace(CommonConstants.MultiValueSeparator, CommonConstants.EscapedMultiValueSeparator);
                return s;
            }
            else {
                return o.ToString();
            }
        }
    }
}
