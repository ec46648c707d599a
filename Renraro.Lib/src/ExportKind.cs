using System;
using JetBrains.Annotations;

namespace Renraro
{
    /// <summary>
    /// Pre-configured export kind options
    /// </summary>
    [Flags, PublicAPI]
    public enum ExportKind
    {
        /// <summary>
        /// Export data only.
        /// </summary>
        DataOnly = 1,

        /// <summary>
        /// Export binaries only.
        /// </summary>
        BinariesOnly = 2,

        /// <summary>
        /// Export both data and binaries.
        /// </summary>
        BothDataAndBinaries = DataOnly | BinariesOnly,
    }
}
