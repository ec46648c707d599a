namespace Renraro.Scheduling
{
    /// <summary>
    /// Normal is 0 and therefore the default; Debug is 1.
    /// </summary>
    public enum OperationMode
    {
        Normal,
        Debug
    }
}
