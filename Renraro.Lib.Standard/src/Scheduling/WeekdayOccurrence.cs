namespace Renraro.Scheduling
{
  /// <summary>
  /// Which occurrence in a month should be used for trigger
  /// </summary>
  public enum WeekdayOccurrence
  {
    /// <summary>
    /// No weekday was set - probably a bug
    /// </summary>
    None = 0,
    
    /// <summary>
    /// First occurrence of a weekday
    /// </summary>
    First = 1, 
    
    /// <summary>
    /// Second occurrence of a weekday
    /// </summary>
    Second = 2, 
    
    /// <summary>
    /// Third occurrence of a weekday
    /// </summary>
    Third = 3, 
    
    /// <summary>
    /// Fourth occurrence of a weekday
    /// </summary>
    Fourth = 4,
    /// <summary>
    /// Last means the final occurrence of the weekday in the month. It stays separate from Fourth
    /// because a month can have four or five of a given weekday.
    /// </summary>
    Last = 5,

    /// <summary>
    /// Second to last occurrence of a weekday, counted back from the month's end
    /// </summary>
    SecondToLast = 6
  }
}
