namespace Lorviro {
    /// <summary>
    /// Specifies a current variant and versions of a binary file.
    /// </summary>
    public enum BinaryVariantState {
        /// <summary>
        /// Retrieve a current variant.
        /// </summary>
        CurrentVersion = 0,

        /// <summary>
        /// Indicates that a binary file is being updated.
        /// </summary>
        Updating = -1,

        /// <summary>
        /// Indicates that a binary file is deleted.
        /// </summary>
        Deleted = -2,

        /// <summary>
        /// Indicates that a binary file is updated.
        /// </summary>
        Updated = -3,

        /// <summary>
        /// Retrieve versions.
        /// </summary>
        Versioned = 1,

        /// <summary>
        /// Retrieve application server export.
        /// </summary>
        ApplicationServer = 2


    }
}
