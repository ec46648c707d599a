namespace Renraro.Scheduling
{
    /// <summary>
    /// How a task is triggered; OnASchedule (1) is the only non-None value.
    /// </summary>
    public enum TriggerType
    {
        None = 0,
        OnASchedule = 1,
    }

}
