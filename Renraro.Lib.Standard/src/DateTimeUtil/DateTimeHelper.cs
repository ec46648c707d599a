using System;

namespace Renraro.DateTimeUtil
{
    public static class DateTimeHelper
    {
        /// <summary>
        /// True when the two values lie less than toleranceInMilliseconds apart.
        /// </summary>
        public static bool AreDateTimesPrettyEqual(DateTime x, DateTime y, int toleranceInMilliseconds)
        {
            return Math.Abs((x - y).TotalMilliseconds) < toleranceInMilliseconds;
        }
    }
}
