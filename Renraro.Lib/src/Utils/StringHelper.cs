using System.Collections.Generic;
using System.Text;

namespace Renraro.Utils
{
	public static class StringHelper
	{
		/// <summary>
		/// Turns every line break ("\r\n", "\n" or a lone "\r") into "\r\n".
		/// </summary>
		public static string NormalizeLineEndings(this string text)
		{
			if (text == null)
			{
				return null;
			}
			return text.Replace("\r\n", "\n").Replace('\r', '\n').Replace("\n", "\r\n");
		}

		/// <summary>
		/// Splits "k=v;k2=\"v;x\"" into trimmed key/value pairs; separators inside quotes do not split
		/// and the quotes stay on the value. A part without kvSeparator gives a null value; empty parts
		/// are skipped.
		/// </summary>
		public static IEnumerable<KeyValuePair<string, string>> SplitToKeyValues(this string text, char pairSeparator, char kvSeparator, char quote)
		{
			var parts = new List<string>();
			var part = new StringBuilder();
			bool inQuotes = false;
			foreach (char c in text ?? "")
			{
				if (c == quote)
				{
					inQuotes = !inQuotes;
				}
				if (c == pairSeparator && !inQuotes)
				{
					parts.Add(part.ToString());
					part.Length = 0;
				}
				else
				{
					part.Append(c);
				}
			}
			parts.Add(part.ToString());

			foreach (string p in parts)
			{
				if (p.Trim().Length == 0)
				{
					continue;
				}
				int index = p.IndexOf(kvSeparator);
				yield return index < 0
					? new KeyValuePair<string, string>(p.Trim(), null)
					: new KeyValuePair<string, string>(p.Substring(0, index).Trim(), p.Substring(index + 1).Trim());
			}
		}
	}
}
