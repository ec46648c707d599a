/*
 * Operation kinds with explicit numeric codes; None is zero, the default.
 */
namespace Renraro.Jobs
{
    public enum JobOperationType
    {
        None = 0,
        StartJob = 10,
        StopJob = 20,
        RefreshJobGlobalSetting = 100,
        RestartApplicationServer = 110,
    }
}
