/*
 * Converts text to enum values by exact, case-sensitive name, and maps a retry interval in seconds
 * to its TaskRetryFrequency value.
 */
using System;

namespace Renraro.Scheduling
{
    public static class EnumHelper
    {
        public static T ToEnum<T>(this string value)
        {
            // Enum.Parse with ignoreCase false, so "monday" does not match Monday, and an unknown
            // name throws instead of returning a default.
            return (T)Enum.Parse(typeof(T), value, false);
        }

        /// <summary>
        /// Only the seven listed second counts are recognised. Any other value, including 0,
        /// negative numbers or 120, falls back to Immediately.
        /// </summary>
        public static TaskRetryFrequency SecondsToRetryFrequency(int seconds)
        {
            switch (seconds)
            {
                case 60: return TaskRetryFrequency.OneMinute;
                case 300: return TaskRetryFrequency.FiveMinutes;
                case 600: return TaskRetryFrequency.TenMinutes;
                case 900: return TaskRetryFrequency.FifteenMinutes;
                case 1800: return TaskRetryFrequency.ThirtyMinutes;
                case 3600: return TaskRetryFrequency.OneHour;
                case 7200: return TaskRetryFrequency.TwoHours;
                default: return TaskRetryFrequency.Immediately;
            }
        }
    }
}
