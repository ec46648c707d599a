namespace Renraro.Scheduling
{
  /// <summary>
  /// Lists the available types of triggers
  /// </summary>
  public enum TriggerType
  {
    /// <summary>
    /// Nothing was specified
    /// </summary>
    None,
    
    /// <summary>
    /// A Trigger that "fires" on schedule
    /// </summary>
    OnASchedule,
  }
}
