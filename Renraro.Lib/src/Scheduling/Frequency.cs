namespace Renraro.Scheduling
{
    /// <summary>
    /// Repeat intervals for schedules; None is first, so value 0 and the default.
    /// </summary>
    public enum Frequency
    {
        None,
        Once,
        Secondly,
        Minutely,
        Hourly,
        Daily,
        Weekly,
        Monthly
    }
}
