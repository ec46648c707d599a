namespace Renraro.Scheduling
{
    /// <summary>
    /// Task state; None is 0 and the default, followed by Ready and Running.
    /// </summary>
    public enum TaskStatus
    {
        None,
        Ready,
        Running
    }

}
