/*
 * Converts text into an enum member by name only, with a throwing wrapper over a try-parse that
 * returns false for blank or unknown text.
 */
using System;

namespace Renraro {
	public static class EnumHelper {
		public static TEnum EnumParse<TEnum>(string value, bool ignoreCase = false) where TEnum : struct {
			Lib.Exceptions.ArgumentValidation.ThrowIfNullOrWhitespace(value, nameof(value));

			if (EnumTryParse(value, out TEnum result, ignoreCase)) {
				return result;
			} else {
				throw new ArgumentException($"Value '{value}' cannot be parsed to a member of enum {typeof(TEnum)}");
			}
		}

		public static bool EnumTryParse<TEnum>(string value, out TEnum result, bool ignoreCase = false) where TEnum : struct {
			result = default;
			var type = typeof(TEnum);
			// Enum types that are not publicly visible throw before the input is examined, so they
			// fail even for blank text.
			if (!type.IsVisible) {
				throw new PDeveloperException("The enum '" + type.FullName + "' is not Obfuscation safe");
			}

			if (string.IsNullOrWhiteSpace(value)) {
				return false;
			}

			value = value.Trim();
			var comp = ignoreCase ? StringComparison.CurrentCultureIgnoreCase : StringComparison.CurrentCulture;
			// The input must match a member name, so a numeric string such as "1" or a list such
			// as "A, B" returns false, although Enum.Parse would accept it.
			foreach (var n in Enum.GetNames(type)) {
				if (string.Equals(n, value, comp)) {
					result = (TEnum)Enum.Parse(type, value, ignoreCase);
					return true;
				}
			}

			return false;
		}
	}
}
