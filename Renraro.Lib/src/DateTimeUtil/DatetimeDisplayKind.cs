/*
 * Three display choices: full date and time, date only, or time only.
 */
using System;

namespace Renraro.DateTimeUtil
{
    public enum DatetimeDisplayKind
    {
        Datetime,
        DateOnly,
        TimeOnly
    }
}
