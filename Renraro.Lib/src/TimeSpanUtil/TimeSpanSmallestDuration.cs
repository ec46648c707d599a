/*
 * Smallest unit kept for a duration: seconds or milliseconds.
 */
namespace Renraro.TimeSpanUtil;

public enum TimeSpanSmallestDuration
{
    Seconds,
    MilliSeconds
}
