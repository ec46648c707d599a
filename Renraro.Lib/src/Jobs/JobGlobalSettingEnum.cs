/*
 * Keys of global job settings, each prefixed by its area, Main or Log.
 */
namespace Renraro.Jobs
{
    public enum JobGlobalSettingEnum
    {
        Main_DelayBeforeNextIteration,
        Log_MasterLogLevel,
        Log_TimeBetweenFlushLogToDatabase,
    }
}
