namespace Renraro.Model.ImporterCommon
{
    public enum CellKind
    {
        Cell,
        Coordinate
    }

    /// <summary>
    /// A cell of the imported table: column and row number (both from 1).
    /// </summary>
    public class Cell
    {
        public Cell(int columnNo, int rowNo, CellKind cellKind)
        {
            ColumnNo = columnNo;
            RowNo = rowNo;
            CellKind = cellKind;
        }

        public int ColumnNo { get; }
        public int RowNo { get; }
        public CellKind CellKind { get; }
    }
}
