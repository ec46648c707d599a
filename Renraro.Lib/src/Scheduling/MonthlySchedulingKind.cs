namespace Renraro.Scheduling
{
    /// <summary>
    /// Chooses a monthly schedule by day number or by weekday occurrence.
    /// </summary>
    public enum MonthlySchedulingKind
    {
        None,
        MonthlyDay,
        MonthlyWeekday
    }
}
