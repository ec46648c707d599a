namespace Renraro.Scheduling
{
  /// <summary>
  /// Describes the last run jobs result. Scheduled jobs (TaskTriggers) will run immediately when you open the site for the first time. Before 'WarEventLogLevel' was implemented, only 'Success' or 'Failed' could be displayed.
  /// </summary>
  public enum TaskLastRunResult
  {
    /// <summary>
    /// No result - sounds like a bug
    /// </summary>
    None,

    /// <summary>
    /// The job has never been run before
    /// </summary>
    NeverRun,
    
    /// <summary>
    /// The job encountered an error that made it fail
    /// </summary>
    Failed,

    /// <summary>
    /// The job encountered an error that is only interesting for debugging, yet the job itself still succeeded
    /// </summary>
    Warning,
    
    /// <summary>
    /// The job succeeded
    /// </summary>
    Success
  }
}
