namespace Renraro.Scheduling
{
    /// <summary>
    /// Severity levels spaced by ten, so numeric comparison orders Debug below Error.
    /// </summary>
    public enum LogLevel
    {
        None =      0,
        Debug =     10,
        Info =      20,
        Warning =   30,
        Error =     40
    }
}
