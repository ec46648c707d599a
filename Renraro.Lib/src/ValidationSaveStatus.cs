using JetBrains.Annotations;

namespace Renraro
{
    /// <summary>
    /// Spreadsheet validation save status
    /// </summary>
    [PublicAPI]
    public enum ValidationSaveStatus
    {
        /// <summary>
        /// RestoreOriginal
        /// </summary>
        RestoreOriginal = 0,

        /// <summary>
        /// CancelOperation
        /// </summary>
        CancelOperation = 1,

        /// <summary>
        /// SaveNewValue
        /// </summary>
        SaveNewValue = 2,
    };
}
