/*
 * Declares three import exception types that add no logic of their own: each passes its message,
 * along with either a column index or a cell, to its base constructor.
 */
using System;
using Renraro.ImporterCommon;
using Renraro.Model;

namespace Renraro.ImporterStandardItems
{
    /// <summary>
    /// The only one of the three keyed by column index rather than by a single cell.
    /// </summary>
    public class PImportUserCantImportToLanguagesWithoutAccessToIt: PCommonColumnBaseException
    {
        public PImportUserCantImportToLanguagesWithoutAccessToIt(String message, int colIndex)
            : base(message, colIndex)
        {

        }
    }
    public class PImportItemIdDoesNotExist: ImporterCommon.PCommonCellBaseException
    {
        public PImportItemIdDoesNotExist(String message, Model.ImporterCommon.Cell cell)
            : base(message, cell)
        {

        }
    }
    /// <summary>
    /// Keyed by cell, like the exception above.
    /// </summary>
    public class PImportParentPathMayNotHoldDeleteValues: ImporterCommon.PCommonCellBaseException
    {
        public PImportParentPathMayNotHoldDeleteValues(String message, Model.ImporterCommon.Cell cell)
            : base(message, cell)
        {

        }
    }
}
