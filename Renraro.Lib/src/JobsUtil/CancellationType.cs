/*
 * How far a cancellation reaches: none, stop the operation, or shut down.
 */
namespace Renraro.JobsUtil
{
    public enum CancellationType
    {
        None = 0,
        StopOperation = 1,
        Shutdown = 2
    }
}
