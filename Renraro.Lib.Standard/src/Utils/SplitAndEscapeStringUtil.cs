/*
 * Splits text on semicolons or pipes that are not preceded by a backslash, then unescapes the
 * separator, while the Escape methods add that backslash; for example "a\;b;c" splits into "a;b"
 * and "c".
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Renraro.Utils
{
  public static class SplitAndEscapeStringUtil
  {
    public static List<string> SplitStringOnSemicolon(string valueToSplit)
    {
      // A null value throws from Regex.Split; an empty string gives a one-element list holding the
      // empty string.
      string[] semicolonSeparatedValues = Regex.Split(valueToSplit, @"(?<!\\);");  // ignore semicolons that are preceded by backslash
      List<string> semicolonSeparatedValuesForUnescaping = semicolonSeparatedValues.Select(s => s.Replace(@"\;", ";")).ToList();

      return semicolonSeparatedValuesForUnescaping;
    }

    public static List<string> SplitStringOnPipe(string valueToSplit)
    {
      string[] cellValueList = Regex.Split(valueToSplit, @"(?<!\\)\|");  // ignore pipes that are preceded by backslash
      List<string> cellValueListForUnescaping = cellValueList.Select(cellValue => cellValue.Replace(@"\|", @"|")).ToList();

      return cellValueListForUnescaping;
    }

    /// <summary>
    /// Escaping each value before joining them with ';' lets SplitStringOnSemicolon get the values
    /// back.
    /// </summary>
    public static string EscapeSemicolons(string valueToEscape)
    {
      string escapedValues = valueToEscape.Replace(";", @"\;");

      return escapedValues;
    }

    public static string EscapePipes(string valueToEscape)
    {
      string escapePipes = valueToEscape.Replace(@"|", @"\|");

      return escapePipes;
    }
  }
}
