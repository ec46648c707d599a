/*
 * Whether a cancellation request is handled or ignored; Handle is the default.
 */
namespace Renraro.Jobs
{
    public enum CancellationHandling
    {
        Handle,
        Ignore

    }
}
