/*
 * How long to wait: not at all, until a timeout, or forever.
 */
namespace Renraro.JobsUtil
{
    public enum WaitKind
    {
        DoNotWait = 0,
        WaitUntilTimeout = 1,
        WaitForever = 2
    }
}
