using System;

namespace Renraro.Scheduling
{
    /// <summary>
    /// Values are fixed explicitly so stored or serialized numbers keep their meaning; Datetime is
    /// the default.
    /// </summary>
    public enum DatetimeDisplayKind
    {
        /// <summary>
        /// Use Date and Time for ScheduleEntry.
        /// </summary>
        Datetime = 0,
        /// <summary>
        /// Use only Date for ScheduleEntry.
        /// </summary>
        DateOnly = 1,
        /// <summary>
        /// Use only Time for ScheduleEntry.
        /// </summary>
        TimeOnly = 2
    }
}
