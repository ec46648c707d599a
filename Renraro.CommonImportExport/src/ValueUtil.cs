/*
 * Turns cell values into text for two uses: ToDisplay and ToDebugDisplay build readable labels,
 * and ToImportString builds culture-specific strings to send back. Both formatters handle doubles,
 * dates, null and everything else the same way, and ToImportString additionally escapes strings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Renraro.Model.ImporterExporterCommon;

namespace Renraro.CommonImportExport
{
    public static class ValueUtil
    {
        public static string ToDisplay(object o)
        {
            if (o != null)
            {
                if (o is double)
                {
                    // Shows at most 15 decimals and drops trailing zeros, so 2.50 gives "2.5" and
                    // 3.0 gives "3".
                    return ((double)o).ToString("0.###############"); 
                }
                if (o is DateTime)
                {
                    var date = (DateTime)o;
                    // Drops the time of day, so only the calendar date is shown.
                    date = date.Date;
                    return date.ToString("yyyy-MM-dd");
                }
                return o.ToString();
            }
            return "(No value)";
        }

        public static string ToDisplay(List<object> list)
        {
            // A null element shows as "(No value)" within the joined text.
            return string.Join(";", list.Select(o => ToDisplay(o)));
        }

        public static string ToDebugDisplay(object o)
        {
            // A tab becomes a literal backslash followed by t.
            return ToDisplay(o).Replace("\r", @"\r").Replace("\n", @"\n").Replace("\t", @"\t");
        }

        public static string ToImportString(object o, CultureInfo culture)
        {
            if (o != null)
            {
                if (o is double)
                {
                    return ((double)o).ToString("0.###############", culture.NumberFormat); //Don't return decimal separators to Tables if they're not needed.
                }
                if (o is DateTime)
                {
                    var date = (DateTime)o;
                    date = date.Date;
                    return date.ToString(culture.DateTimeFormat.ShortDatePattern, culture.DateTimeFormat); //Dates sent to Tables need to be in the user timeformat. Don't return Timestamps to Tables.
                }
                if (o is string)
                {
                    return o.ToString().Replace(CommonImportExportConstants.MultiValueSeparator, CommonImportExportConstants.EscapedMultiValueSeparator); //Values sent to Tables need to be escaped if they contain the separator.
                }
                return o.ToString();                
            }
            // Null stays null here instead of becoming a placeholder label.
            return null;
        }

    }
}
