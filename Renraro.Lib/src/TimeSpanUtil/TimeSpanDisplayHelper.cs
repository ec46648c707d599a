/*
 * Turns a nullable TimeSpan into localized duration text: null gives a dash, fixed messages cover
 * spans under one second in Seconds mode and spans of 99 days or more, and any other span becomes
 * its nonzero parts joined with spaces.
 */
using Renraro.Localization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Renraro.TimeSpanUtil;
public static class TimeSpanDisplayHelper {
    public static string TimespanToDisplay(TimeSpan? timespan, TimeSpanSmallestDuration timeSpanSmallestDuration = TimeSpanSmallestDuration.Seconds) {
        if (!timespan.HasValue) {
            return "-";
        }
        var ts = timespan.Value;
        var retText = "";

        // In MilliSeconds mode this check is skipped, so a zero span reaches the join below with
        // an empty list and yields an empty string.
        if (ts.TotalSeconds < 1 && timeSpanSmallestDuration == TimeSpanSmallestDuration.Seconds) {
            retText = MSG.DateTimeHelper_LessThan1Sec();
        } else if (ts.Days >= 99) {
            retText = MSG.DateTimeHelper_MoreThan99Days();
        } else {
            // Each unit is added only when it is nonzero, using the singular text for exactly 1;
            // for example, 1 day and 5 seconds gives the 1-day text followed by the 5-seconds
            // text.
            var list = new List<string>();
            if (ts.Days > 0) {
                list.Add(ts.Days == 1 ? MSG.DateTimeHelper_1day() : MSG.DateTimeHelper_Xdays(ts.Days));
            }
            if (ts.Hours > 0) {
                list.Add(ts.Hours == 1 ? MSG.DateTimeHelper_1hour() : MSG.DateTimeHelper_Xhours(ts.Hours));
            }
            if (ts.Minutes > 0) {
                list.Add(ts.Minutes == 1 ? MSG.DateTimeHelper_1minute() : MSG.DateTimeHelper_Xminutes(ts.Minutes));
            }
            if (ts.Seconds > 0) {
                list.Add(ts.Seconds == 1 ? MSG.DateTimeHelper_1second() : MSG.DateTimeHelper_Xseconds(ts.Seconds));
            }
            if (ts.Milliseconds > 0 && timeSpanSmallestDuration == TimeSpanSmallestDuration.MilliSeconds) {
                list.Add(ts.Milliseconds == 1 ? LOC.TEXT(LOC.ID.Time_MilliSecond) : LOC.TEXT(LOC.ID.Time_XMilliSeconds, ts.Milliseconds));
            }
            retText = string.Join(" ", list);
        }
        return retText;
    }
}
