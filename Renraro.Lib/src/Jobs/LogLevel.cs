/*
 * Log severities stepping by ten, so levels compare numerically, Debug below Error.
 */
namespace Renraro.Jobs
{
    public enum LogLevel
    {
        None = 0,
        Debug = 10,
        Info = 20,
        Warning = 30,
        Error = 40
    }
}
