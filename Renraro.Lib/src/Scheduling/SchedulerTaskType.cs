/*
 * Bit flags for the three background tasks; combine with | and test with &.
 */
using System;

namespace Renraro.Scheduling
{
    [Flags]
    public enum SchedulerTaskType
    {
        None = 0,
        Scheduler = 1 << 0, //1
        Refresh = 1 << 1, //2
        LogFlush = 1 << 2, //4
        AllTasks = Scheduler | Refresh | LogFlush // = 1 | 2 | 4 = 7
    }
}
