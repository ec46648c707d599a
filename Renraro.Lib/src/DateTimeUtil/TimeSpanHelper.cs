/*
 * Turns a TimeSpan into words such as "1 day 2 hours 5 seconds", listing only the non-zero parts
 * from days down to seconds. It falls back to milliseconds when all of those are zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.DateTimeUtil {
    public static class TimeSpanHelper {
        // when timespan < 1 minute, is different from span.ToString()
        public static string ToDisplay(TimeSpan span) {
            List<String> parts = new List<string>();
            // Duration() tests the size regardless of sign, so -90 seconds gives "-1 minutes -30
            // seconds", since -1 is not equal to 1.
            if (span.Duration().Days > 0)
                parts.Add(String.Format("{0:0} day{1}", span.Days, span.Days == 1 ? String.Empty : "s"));
            if (span.Duration().Hours > 0)
                parts.Add(String.Format("{0:0} hour{1}", span.Hours, span.Hours == 1 ? String.Empty : "s"));
            if (span.Duration().Minutes > 0)
                parts.Add(String.Format("{0:0} minute{1}", span.Minutes, span.Minutes == 1 ? String.Empty : "s"));
            if (span.Duration().Seconds > 0)
                parts.Add(String.Format("{0:0} second{1}", span.Seconds, span.Seconds == 1 ? String.Empty : "s"));
            // Milliseconds appear only when no larger part was added: TimeSpan.Zero gives "0
            // milliseconds", and 1.5 seconds gives just "1 second".
            if (parts.Count > 0)
                return String.Join(" ", parts);
            else
                return String.Format("{0:0} millisecond{1}", span.Milliseconds, span.Milliseconds == 1 ? String.Empty : "s");
        }

    }
}
