namespace Renraro.Scheduling
{
    /// <summary>
    /// Values follow calendar numbering, January = 1 through December = 12, with None as 0.
    /// </summary>
    public enum MonthOfYear
    {
        None = 0,
        January = 1,
        February,
        March,
        April,
        May,
        June,
        July,
        August,
        September,
        October,
        November,
        December
    }
}
