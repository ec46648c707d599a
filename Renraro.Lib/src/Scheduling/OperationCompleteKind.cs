namespace Renraro.Scheduling
{
    /// <summary>
    /// Failed is 0, so an unset value reads as failure, not success.
    /// </summary>
    public enum OperationCompleteKind
    {
        Failed,
        Succeeded
    }
}
