/*
 * Lists the standard menu actions a document offers, each with a fixed number.
 */
using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;

namespace Renraro
{
    /// <summary>
    /// Renraro Document instance standard menu actions
    /// </summary>
    [PublicAPI]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public enum MenuAction
    {
        /// <summary>
        /// Numbering starts at 1, so the default MenuAction value of 0 matches no named action.
        /// </summary>
        Edit = 1,
        AddNew = 2,
        Delete = 3,
        Cut = 4,
        Copy = 5,
        Paste = 6,
        Properties = 7,
        Refresh = 8,
    }
}
