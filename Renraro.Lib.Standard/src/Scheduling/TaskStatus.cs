namespace Renraro.Scheduling
{
  /// <summary>
  /// Status of a job
  /// </summary>
  public enum TaskStatus
  {
    /// <summary>
    /// Status was not specified - this sounds like a bug
    /// </summary>
    None,
    
    /// <summary>
    /// The job is ready (not running)
    /// </summary>
    Ready,
    
    /// <summary>
    /// The job is running
    /// </summary>
    Running,
  }
}
