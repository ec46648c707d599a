/*
 * TryParseDateVariableValue matches the text against one regex, then converts the zone and unit
 * names to enum values ignoring case. It rejects TimeZoneName and builds a DateVariableValue with
 * a signed offset. ApplyOffset then shifts a given DateTime by that offset in the stored unit. The
 * parser itself never reads the clock; it only produces the values that ApplyOffset consumes.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Renraro.Data
{
    /// <summary>
    /// A date variable: the current time in a time zone type, shifted by an offset.
    /// </summary>
    public class DateVariableValue
    {
        public TimeZoneType TimeZoneType { get; }
        public int Offset { get; }
        public OffsetUnit OffsetUnit { get; }

        public DateVariableValue(TimeZoneType timeZoneType, int offset, OffsetUnit offsetUnit)
        {
            TimeZoneType = timeZoneType;
            Offset = offset;
            OffsetUnit = offsetUnit;
        }
    }

    /// <summary>
    /// Reads date variable expressions: a time zone type name, optionally followed by a signed offset
    /// and its unit, e.g. "UtcDate", "Client-2Hours", "ClientDate + 1 Days". The unit Default means days.
    /// </summary>
    public static class SystemDateVariableExpressionParser
    {
        /// <summary>
        /// An offset must follow a sign: "Client2Hours" fails, because the optional group cannot
        /// start at '2' and the pattern is anchored at both ends. A unit may appear only after a
        /// signed offset.
        /// </summary>
        private static readonly Regex expression = new Regex(@"^\s*(?<zone>[A-Za-z]+)\s*(?:(?<sign>[+-])\s*(?<offset>\d+)\s*(?<unit>[A-Za-z]+)?)?\s*$");

        public static bool TryParseDateVariableValue(object value, out DateVariableValue dateVariableValue)
        {
            dateVariableValue = null;
            // A non-string value is matched against empty text, which the zone group cannot match,
            // so the method returns false.
            var match = expression.Match(value as string ?? "");
            // The zone group allows letters only, so Enum.TryParse never sees the numeric or
            // comma-separated forms it would otherwise accept.
            if (!match.Success
                || !Enum.TryParse(match.Groups["zone"].Value, true, out TimeZoneType timeZoneType)
                || timeZoneType == TimeZoneType.TimeZoneName)
            {
                return false;
            }

            var offset = 0;
            var unit = OffsetUnit.Default;
            if (match.Groups["offset"].Success)
            {
                // NumberStyles.None accepts plain digits only; a run of digits too large for int
                // fails the parse and returns false.
                if (!int.TryParse(match.Groups["offset"].Value, NumberStyles.None, CultureInfo.InvariantCulture, out offset))
                    return false;
                // The offset is at most int.MaxValue at this point, so negating it cannot
                // overflow.
                if (match.Groups["sign"].Value == "-")
                    offset = -offset;
                // Without a unit, the value stays Default. A unit name that is not an OffsetUnit
                // member returns false, even though the regex matched.
                if (match.Groups["unit"].Success && !Enum.TryParse(match.Groups["unit"].Value, true, out unit))
                    return false;
            }

            dateVariableValue = new DateVariableValue(timeZoneType, offset, unit);
            return true;
        }

        public static DateTime ApplyOffset(DateTime dateTime, DateVariableValue dateVariableValue)
        {
            var offset = dateVariableValue.Offset;
            // The Add methods throw ArgumentOutOfRangeException if the result falls outside the
            // DateTime range, for example with a large year offset.
            switch (dateVariableValue.OffsetUnit)
            {
                case OffsetUnit.Seconds:
                    return dateTime.AddSeconds(offset);
                case OffsetUnit.Minutes:
                    return dateTime.AddMinutes(offset);
                case OffsetUnit.Hours:
                    return dateTime.AddHours(offset);
                case OffsetUnit.Years:
                    return dateTime.AddYears(offset);
                // Default, and any unit not listed in the cases, adds days: a 1 with the Days unit
                // adds one day.
                default:
                    return dateTime.AddDays(offset);
            }
        }
    }
}
