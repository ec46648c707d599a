/*
 * Holds built-in default values for job global settings and returns them by enum key, or null when
 * a setting has no default.
 */
using System.Collections.Generic;

namespace Renraro.Jobs
{
    public static class Constants
    {

        public static object GetJobGlobalSettingDefaultValue(JobGlobalSettingEnum applicationServerSetting)
        {
            // Values come back boxed, as int for the two numeric settings and as LogLevel for the
            // log level, so callers must unbox to the matching type. Any setting not in the table
            // yields null.
            var result = applicationServerDefaultValues.ContainsKey(applicationServerSetting) ? applicationServerDefaultValues[applicationServerSetting] : null;
            return result;
        }

        static Dictionary<JobGlobalSettingEnum, object> applicationServerDefaultValues = 
            new Dictionary<JobGlobalSettingEnum, object>()
            {
                // read here why not 1ms! - https://devexpress.com/Support/Center/Question/Details/T948058
                { JobGlobalSettingEnum.Main_DelayBeforeNextIteration , 1000 },  
                { JobGlobalSettingEnum.Log_MasterLogLevel , LogLevel.Info },  
                { JobGlobalSettingEnum.Log_TimeBetweenFlushLogToDatabase , 1000 }  
            };
   
    }
}
