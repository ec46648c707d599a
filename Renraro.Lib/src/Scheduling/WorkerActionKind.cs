namespace Renraro.Scheduling
{

    /// <summary>
    /// What a worker reports about a task; None is the default.
    /// </summary>
    public enum WorkerActionKind
    {
        None,
        Started,
        Completed
    }
}
