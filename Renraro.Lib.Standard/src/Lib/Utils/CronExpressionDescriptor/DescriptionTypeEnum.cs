/*
 * Selects either a whole cron description or one part of it, such as time of day or month.
 */
namespace Renraro.Lib.Utils.CronExpressionDescriptor
{
    public enum DescriptionTypeEnum
    {
        FULL,
        TIMEOFDAY,
        SECONDS,
        MINUTES,
        HOURS,
        DAYOFWEEK,
        MONTH,
        DAYOFMONTH,
        YEAR
    }
}
