namespace Renraro.Scheduling
{
    /// <summary>
    /// Filter when listing action types: normal only, or normal plus system.
    /// </summary>
    public enum TaskActionTypesToSelect
    {
        Normal,
        NormalAndSystemTasks,

    }
}
