namespace Renraro.Scheduling
{
    /// <summary>
    /// Lifecycle states of an operation, spaced by ten from Pending to Succeeded.
    /// </summary>
    public enum OperationStatus
    {
        None = 0,
        Pending = 10,
        Enqueued = 20,
        Started = 30,
        Failed = 40,
        Succeeded = 50
    }
}
