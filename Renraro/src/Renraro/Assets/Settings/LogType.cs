/*
 * Log levels numbered from Error at 0 up to Debug at 3.
 */
namespace Renraro.Assets.Settings
{
    public enum LogType
    {
        Error = 0,
        Warning = 1,
        Info = 2,
        Debug = 3
    }

}
