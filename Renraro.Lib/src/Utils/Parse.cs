using System.Collections.Generic;
using System.Text;

namespace Renraro.Utils
{
	/// <summary>
	/// Reading of separated lists as StringList writes them: values may be quoted, a quote inside a
	/// quoted value is doubled.
	/// </summary>
	public static class Parse
	{
		public static List<string> Split(string text, char separator, char quote)
		{
			var values = new List<string>();
			if (string.IsNullOrEmpty(text))
			{
				return values;
			}

			var value = new StringBuilder();
			bool inQuotes = false;
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (c == quote && quote != '\0')
				{
					if (inQuotes && i + 1 < text.Length && text[i + 1] == quote)
					{
						value.Append(quote);
						i++;
					}
					else
					{
						inQuotes = !inQuotes;
					}
				}
				else if (c == separator && !inQuotes)
				{
					values.Add(value.ToString());
					value.Length = 0;
				}
				else
				{
					value.Append(c);
				}
			}
			values.Add(value.ToString());
			return values;
		}

		/// <summary>
		/// Number of separators in the text.
		/// </summary>
		public static int Count(string text, char separator)
		{
			int count = 0;
			foreach (char c in text)
			{
				if (c == separator)
				{
					count++;
				}
			}
			return count;
		}
	}
}
