namespace Renraro.Scheduling
{
  /// <summary>
  /// Lists the available frequencies between retries of a task 
  /// </summary>
  public enum TaskRetryFrequency
  {
    /// <summary>
    /// Each value is the delay between retries in seconds, e.g. FiveMinutes = 300 = 5 × 60.
    /// </summary>
    Immediately = 0,
    OneMinute = 60,
    FiveMinutes = 300,
    TenMinutes = 600,
    FifteenMinutes = 900,
    ThirtyMinutes = 1800,
    OneHour = 3600,
    TwoHours = 7200
  }
}
