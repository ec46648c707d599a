namespace Renraro.Scheduling
{

    /// <summary>
    /// Each value is the retry delay in seconds, e.g. FiveMinutes = 300 = 5 × 60; Immediately is 0.
    /// </summary>
    public enum TaskRetryFrequency
    {
        Immediately = 0,
        OneMinute =        60,
        FiveMinutes =      300,
        TenMinutes =       600,
        FifteenMinutes =   900,
        ThirtyMinutes =    1800,
        OneHour =          3600,
        TwoHours =         7200
    }
}
