using System;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.Utils
{
    public static class DictionaryUtils
    {
        /// <summary>
        /// True when both have the same keys and equal values (ignoring case unless caseSensitiveValues);
        /// two nulls are equal.
        /// </summary>
        public static bool KeyValueDictionariesAreEqual(Dictionary<string, string> x, Dictionary<string, string> y, bool caseSensitiveValues)
        {
            if (x == null || y == null)
                return x == null && y == null;
            if (x.Count != y.Count)
                return false;
            var comparison = caseSensitiveValues ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            return x.All(kvp => y.TryGetValue(kvp.Key, out var value) && string.Equals(kvp.Value, value, comparison));
        }

        /// <summary>
        /// One "key: value" line per entry.
        /// </summary>
        public static string GetKeyValueDictionaryValueAsTextTable(Dictionary<string, string> dictionary)
        {
            if (dictionary == null)
                return "(null)";
            return string.Join(Environment.NewLine, dictionary.Select(kvp => kvp.Key + ": " + kvp.Value));
        }
    }
}
