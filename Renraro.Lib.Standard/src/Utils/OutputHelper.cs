using System;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.Utils
{
  /// <summary>
  /// Display formatting for lists and single values in messages and logs.
  /// </summary>
  public static class OutputHelper
  {
    /// <summary>
    /// Returns string representation of the list. Formats DateTime and TimeSpan specially, all other values are represented by their ToString() result.
    /// </summary>
    /// <param name="noOfElements">Optionally reduce number of elements to display, default is display all.</param>
    public static string OutputList<T>(IEnumerable<T> list, int? noOfElements = null)
    {
      // The count is validated before the null check, so an invalid count throws even for a null
      // list.
      if (noOfElements != null && noOfElements.Value < 1)
        throw new Exception($"Invalid {nameof(noOfElements)} supplied: '{noOfElements}'. Value must be 1 or greater");

      if (list == null)
        return "(null)";

      if (!list.Any())
        return "(empty)";

      // The list is enumerated again below by Any and Count, so a lazy or one-shot sequence is
      // evaluated more than once.
      var listToBeOutput = noOfElements != null ? list.Take(noOfElements.Value).ToList() : list;
      // A " and more " suffix is added only when elements were left out. For example, 5 items with
      // noOfElements 3 gives "a, b, c and more ".
      return $"{string.Join(", ", listToBeOutput.Select((d) => OutputObject((object)d)))}{(list.Count() > listToBeOutput.Count() ? " and more " : "")}";
    }

    /// <summary>
    /// Returns string representation of the object. Formats DateTime and TimeSpan specially, all other values are represented by their ToString() result.
    /// </summary>
    public static string OutputObject(object o)
    {
      if (o == null)
        return "(null)";

      if (o is DateTime)
        return ((DateTime)o).ToString("yyyy-MM-dd HH:mm:ss");

      // The hh format drops days and the sign, so 1 day 2 hours prints as "02:00:00".
      if (o is TimeSpan)
        return ((TimeSpan)o).ToString("hh\\:mm\\:ss");

      return o.ToString();
    }
  }
}
