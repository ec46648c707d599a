namespace Renraro.Scheduling
{
  /// <summary>
  /// Used when retrieving possible tasks
  /// </summary>
  public enum TaskActionTypesToSelect
  {
    /// <summary>
    /// No system tasks - should be used in the front end
    /// </summary>
    Normal,
    
    /// <summary>
    /// Fetch all tasks
    /// </summary>
    NormalAndSystemTasks
  }
}
