/*
 * Formats time spans and dates as text and lists enum members. GetNiceTimeIntervalString takes
 * whole days, hours, minutes and seconds off the interval in turn, subtracting each printed count
 * so the next unit sees only the remainder, and stops at the chosen resolution, with
 * getUnitsString naming each unit. The UTC-to-local conversion reuses GetDateString by formatting
 * and then reparsing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Renraro.Utils {
  #region Date Utils

  public static class DateUtils {
    public enum TimeIntervalResolution {
      Days,
      Hours,
      Minutes,
      Seconds,
      Milliseconds
    }

    /// <summary>
    /// A unit prints when its count is nonzero or when it is the resolution: 30 seconds at Minutes
    /// resolution gives "0 min.", and 1 day, 2 hours and 5.3 seconds gives "1 d. 2 h. 5 s. 300 ms."
    /// with the zero minutes skipped.
    /// </summary>
    public static string GetNiceTimeIntervalString(TimeSpan timeInterval,
      bool useFullUnits = false, TimeIntervalResolution resolution = TimeIntervalResolution.Milliseconds) {
      string unitsResolutionString;

      // A zero interval short-circuits to a zero count of the resolution unit, such as "0 ms." or
      // "0 milliseconds".
      if(timeInterval == TimeSpan.Zero) {
        unitsResolutionString = getUnitsString(resolution, useFullUnits);
        return "0 " + unitsResolutionString;
      }

      string result = "";

      int days = Convert.ToInt32(Math.Floor(timeInterval.TotalDays));

      if(days > 0 || resolution == TimeIntervalResolution.Days) {
        unitsResolutionString = getUnitsString(TimeIntervalResolution.Days, useFullUnits);
        result += $"{days} {unitsResolutionString} ";
        timeInterval -= new TimeSpan(days, 0, 0, 0);
      }

      if(resolution == TimeIntervalResolution.Days) {
        return result?.Trim();
      }

      int hours = Convert.ToInt32(Math.Floor(timeInterval.TotalHours));

      if(hours > 0 || resolution == TimeIntervalResolution.Hours) {
        unitsResolutionString = getUnitsString(TimeIntervalResolution.Hours, useFullUnits);
        result += $"{hours} {unitsResolutionString} ";
        timeInterval -= new TimeSpan(hours, 0, 0);
      }

      if(resolution == TimeIntervalResolution.Hours) {
        return result?.Trim();
      }

      int minutes = Convert.ToInt32(Math.Floor(timeInterval.TotalMinutes));

      if(minutes > 0 || resolution == TimeIntervalResolution.Minutes) {
        unitsResolutionString = getUnitsString(TimeIntervalResolution.Minutes, useFullUnits);
        result += $"{minutes} {unitsResolutionString} ";
        timeInterval -= new TimeSpan(0, minutes, 0);
      }

      if(resolution == TimeIntervalResolution.Minutes) {
        return result?.Trim();
      }

      int seconds = Convert.ToInt32(Math.Floor(timeInterval.TotalSeconds));

      if(seconds > 0 || resolution == TimeIntervalResolution.Seconds) {
        unitsResolutionString = getUnitsString(TimeIntervalResolution.Seconds, useFullUnits);
        result += $"{seconds} {unitsResolutionString} ";
        timeInterval -= new TimeSpan(0, 0, seconds);
      }

      // Stopping early drops the remainder below the resolution rather than rounding it, so 90.7
      // seconds at Seconds resolution gives "1 min. 30 s.".
      if(resolution == TimeIntervalResolution.Seconds) {
        return result?.Trim();
      }

      // Only this last unit rounds up, so a leftover of 0.2 ms prints as 1 ms.
      int milliseconds = Convert.ToInt32(Math.Ceiling(timeInterval.TotalMilliseconds));
      unitsResolutionString = getUnitsString(TimeIntervalResolution.Milliseconds, useFullUnits);
      result += $"{milliseconds} {unitsResolutionString}";

      return result?.Trim();
    }

    private static string getUnitsString(TimeIntervalResolution timeResolution,
      bool useFullUnits = false) {
      // Full units are the lowercased enum name, such as "hours"; any value not matched in the
      // switch falls through to "ms.".
      if(useFullUnits) {
        return timeResolution.ToString().ToLower();
      }

      switch(timeResolution) {
        case TimeIntervalResolution.Days:
          return "d.";
        case TimeIntervalResolution.Hours:
          return "h.";
        case TimeIntervalResolution.Minutes:
          return "min.";
        case TimeIntervalResolution.Seconds:
          return "s.";
      }

      return "ms.";
    }

    public static string GetDateString(DateTime? date = null,
      string dateFormat = "yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fffZ") {
      // A null date means the current UTC time; the Z is a literal in the pattern, so it is
      // appended whatever the Kind of the date.
      return (date ?? DateTime.UtcNow).ToString(dateFormat, CultureInfo.InvariantCulture);
    }

    public static DateTime UtcDateInLocalKindToLocalDateString(DateTime utcDateInLocalKind) {
      // The wall-clock value is written with a Z suffix, so reparsing reads it as UTC and converts
      // it to local time.
      string str = GetDateString(utcDateInLocalKind, @"yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fffZ");
      return Convert.ToDateTime(str);
    }
  }

  #endregion

  #region Enum Utils
  public static class EnumUtils {
    public static List<string> GetNames(Type enumType)
      => Enum.GetNames(enumType).ToList();

    public static List<int> GetIntValues(Type enumType) {
      // Each value is unboxed to int, so the enum's underlying type must be int.
      return Enum.GetValues(enumType).Cast<int>().ToList();
    }

    public static string GetValuesAsJoinedString(Type enumType, string separator = ", ")
      => string.Join(separator ?? "", GetNames(enumType));

    public static string GetIntValuesAsJoinedString(Type enumType, string separator = ", ")
      => string.Join(separator ?? "", GetIntValues(enumType));
  }
  #endregion
}
