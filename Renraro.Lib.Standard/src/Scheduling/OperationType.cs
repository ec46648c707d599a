namespace Renraro.Scheduling
{
    /// <summary>
    /// Types of operations
    /// </summary>
    public enum OperationType
    {
        /// <summary>
        /// Operation was not specified
        /// </summary>
        None = 0,

        /// <summary>
        /// Operation is "Start"
        /// </summary>
        Start = 10,

        /// <summary>
        /// Operation is "Stop"
        /// </summary>
        Stop = 20,

        /// <summary>
        /// Operation is "Create"
        /// </summary>
        Created = 70,

        /// <summary>
        /// Operation is "Modified"
        /// </summary>
        Edited = 80,

        /// <summary>
        /// Operation is "Deleted"
        /// </summary>
        Deleted = 90,

        /// <summary>
        /// Operation is Settings changed
        /// </summary>
        SettingsChanged = 100,

        /// <summary>
        /// Operation is "Ping check"
        /// </summary>
        Ping = 110,
    }
}
