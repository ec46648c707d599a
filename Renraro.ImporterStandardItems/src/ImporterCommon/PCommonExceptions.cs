using Renraro.Model.ImporterCommon;

namespace Renraro.ImporterCommon
{
    /// <summary>
    /// Base of the import errors reported to the user.
    /// </summary>
    public class PCommonBaseException : PException
    {
        public PCommonBaseException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// An import error in one cell of the imported table.
    /// </summary>
    public class PCommonCellBaseException : PCommonBaseException
    {
        public Cell DataTableCell { get; }

        public PCommonCellBaseException(string message, Cell cell) : base(message)
        {
            DataTableCell = cell;
        }
    }

    /// <summary>
    /// An import error in one column of the imported table.
    /// </summary>
    public class PCommonColumnBaseException : PCommonBaseException
    {
        public int ColumnIndex { get; }

        public PCommonColumnBaseException(string message, int columnIndex) : base(message)
        {
            ColumnIndex = columnIndex;
        }
    }
}
