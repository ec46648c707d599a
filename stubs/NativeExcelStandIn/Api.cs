// Stand-in for the commercial Excel library (not served), for running this project here: only the
// members the code calls. The work is done by NPOI (xls and xlsx); see Workbook.cs and Core/CellRange.cs.
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;

namespace NativeExcel
{
    public enum XlFileFormat { xlExcel8, xlOpenXMLWorkbook }

    public enum XlVAlign { xlVAlignCenter }

    public enum XlInsertShiftDirection { xlShiftToRight }

    public enum XlPasteType { xlPasteFormats }

    public static class Factory
    {
        public static IWorkbook CreateWorkbook()
        {
            return new Workbook(new NPOI.XSSF.UserModel.XSSFWorkbook());
        }

        /// <summary>Reads xls or xlsx from the stream's current position; null when it is neither.</summary>
        public static IWorkbook OpenWorkbook(Stream stream)
        {
            try
            {
                // NPOI may close the stream it reads, the caller's stream stays open.
                var copy = new MemoryStream();
                stream.CopyTo(copy);
                copy.Position = 0;
                return new Workbook(NPOI.SS.UserModel.WorkbookFactory.Create(copy));
            }
            catch (System.Exception)
            {
                return null;
            }
        }
    }

    public interface IWorkbook
    {
        IWorksheets Worksheets { get; }
        void SaveAs(Stream stream, XlFileFormat fileFormat);
    }

    /// <summary>Sheets numbered from 1; an unknown number or name gives null.</summary>
    public interface IWorksheets : IEnumerable
    {
        int Count { get; }
        IWorksheet this[int index] { get; }
        IWorksheet this[string name] { get; }
        IWorksheet Add();
    }

    public interface IWorksheet
    {
        string Name { get; set; }
        int Index { get; }
        IRange Cells { get; }
        IRange Range { get; }
        IRange UsedRange { get; }
        int Zoom { set; }
    }

    /// <summary>
    /// Rows and columns numbered from 1, indexers relative to the range's first cell. Enumerating
    /// yields its single cells row by row.
    /// </summary>
    public interface IRange : IEnumerable
    {
        object Value { get; set; }
        object DisplayValue { get; }
        int Row { get; }
        int Column { get; }
        int Count { get; }
        IRange this[int row, int column] { get; }
        IRange this[int row1, int column1, int row2, int column2] { get; }
        IRange this[int index] { get; }
        IRange Rows { get; }
        IRange Columns { get; }
        void Autofit();
        double ColumnWidth { get; set; }
        double RowHeight { set; }
        XlVAlign VerticalAlignment { set; }
        IFont Font { get; }
        IInterior Interior { get; }
        void Insert();
        void Insert(XlInsertShiftDirection shift);
        void PasteFrom(IRange source, XlPasteType pasteType, bool skipBlanks);
        void Clear();
        void SetDataTable(DataTable table, bool withHeaders);
    }

    public interface IFont
    {
        Color Color { set; }
        bool Bold { set; }
        double Size { set; }
    }

    public interface IInterior
    {
        Color Color { set; }
    }
}
