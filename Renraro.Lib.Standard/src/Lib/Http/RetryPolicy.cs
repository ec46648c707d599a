/*
 * The retry strategies accepted by the retrying IPHttpClient send overload.
 */
namespace Renraro.Lib.Http
{
    public enum RetryPolicy
    {
        Default,
        None,
        FixedInterval,
        ExponentialInterval
    }
}
