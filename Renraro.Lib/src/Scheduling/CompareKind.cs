namespace Renraro.Scheduling
{
    /// <summary>
    /// Selects exact comparison or one tolerating differences between separate runs.
    /// </summary>
    public enum CompareKind
    {
        Accurate,
        AllowDifferencesDueToDifferentRuns
    }
}
