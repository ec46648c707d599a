namespace Renraro.Scheduling
{
    /// <summary>
    /// Outcome of a task's last run; NeverRun (1) is distinct from None (0).
    /// </summary>
    public enum TaskLastRunResult
    {
        None = 0,
        NeverRun = 1,
        Failed = 2,
        Warning = 3,
        Succes = 4
    }

}
