/*
 * Holds number separators as an immutable value with value equality.
 */
using System;

namespace Renraro
{
	/// <summary>
	/// Decimal and group separators of numbers in imported data; equal when both separators are.
	/// </summary>
	public class NumberFormatParams : IEquatable<NumberFormatParams>
	{
		public NumberFormatParams(string decimalSeparator, string groupSeparator)
		{
			DecimalSeparator = decimalSeparator;
			GroupSeparator = groupSeparator;
		}

		public string DecimalSeparator { get; }
		public string GroupSeparator { get; }

		/// <summary>
		/// Compares with string ==, which is ordinal and case-sensitive. A null other is unequal,
		/// and two null separators count as equal.
		/// </summary>
		public bool Equals(NumberFormatParams other)
			=> other != null && DecimalSeparator == other.DecimalSeparator && GroupSeparator == other.GroupSeparator;

		public override bool Equals(object obj) => Equals(obj as NumberFormatParams);

		/// <summary>
		/// A null separator hashes as 0, so two null separators give 0*31+0 = 0.
		/// </summary>
		public override int GetHashCode() => (DecimalSeparator?.GetHashCode() ?? 0) * 31 + (GroupSeparator?.GetHashCode() ?? 0);

		public override string ToString() => $"{DecimalSeparator} {GroupSeparator}";
	}
}
