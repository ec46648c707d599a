/*
 * Splits strings on semicolons or pipes that have no backslash before them, and escapes those
 * delimiters with a backslash so that escaped values survive a later split.
 */
using System.Collections.Generic;
using System.Linq;

namespace Renraro.CommonImportExport {

public static class StringUtil {

    public static List<string> SplitStringOnSemiColon(string valueToSplit) {
        // For example, a\;b;c splits into "a;b" and "c", and an empty input yields one empty
        // string.
        return System.Text.RegularExpressions.Regex.Split(valueToSplit, @"(?<!\\);").Select(s => s.Replace(@"\;", ";")).ToList();
    }

    public static List<string> SplitStringOnPipe(string valueToSplit) {
        return System.Text.RegularExpressions.Regex.Split(valueToSplit, @"(?<!\\)\|").Select(s => s.Replace(@"\|", "|")).ToList();
    }

    public static string EscapeSemicolons(string valueToEscape) {
        return valueToEscape.Replace(";", @"\;");
    }

    public static string EscapePipes(string valueToEscape) {
        return valueToEscape.Replace("|", @"\|");
    }
}
}
