namespace Renraro.Scheduling
{
    /// <summary>
    /// Kinds of operation; the numbers jump from 20 to 70, leaving 30 to 60 unused.
    /// </summary>
    public enum OperationType
    {
        None = 0,
        Start = 10,
        Stop = 20,
        Created = 70,
        Edited = 80,
        Deleted = 90,
        SettingsChanged = 100,
        Ping = 110
    }
}
