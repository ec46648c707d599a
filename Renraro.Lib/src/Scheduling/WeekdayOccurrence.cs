namespace Renraro.Scheduling
{
    /// <summary>
    /// Which weekday occurrence in a month; First is 1 after None, and Last is 6.
    /// </summary>
    public enum WeekdayOccurrence
    {
        None = 0,
        First,
        Second,
        Third,
        Fourth,
        SecondToLast,
        Last
    }
}
