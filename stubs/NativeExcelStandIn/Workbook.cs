// Stand-in for the commercial Excel library (not served), for running this project here: a workbook is
// an NPOI workbook (HSSF for xls, XSSF for xlsx); saving in the other format copies values and styles.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using NativeExcel.Core;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Npoi = NPOI.SS.UserModel;

namespace NativeExcel
{
    internal sealed class Workbook : IWorkbook, IWorksheets
    {
        internal readonly Npoi.IWorkbook Book;
        private readonly List<Worksheet> sheets = new List<Worksheet>();
        private readonly Dictionary<string, short> derivedStyles = new Dictionary<string, short>();
        private IFormulaEvaluator evaluator;

        internal Workbook(Npoi.IWorkbook book)
        {
            Book = book;
            for (int i = 0; i < book.NumberOfSheets; i++)
                sheets.Add(new Worksheet(this, book.GetSheetAt(i)));
        }

        internal bool IsXlsx => Book is XSSFWorkbook;
        internal IFormulaEvaluator Evaluator => evaluator ??= Book.GetCreationHelper().CreateFormulaEvaluator();

        public IWorksheets Worksheets => this;
        public int Count => sheets.Count;
        public IWorksheet this[int index] => index >= 1 && index <= sheets.Count ? sheets[index - 1] : null;
        public IWorksheet this[string name] => sheets.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));
        public IEnumerator GetEnumerator() => sheets.GetEnumerator();

        public IWorksheet Add()
        {
            int n = sheets.Count + 1;
            while (this["Sheet" + n] != null)
                n++;
            var sheet = new Worksheet(this, Book.CreateSheet("Sheet" + n));
            sheets.Add(sheet);
            return sheet;
        }

        public void SaveAs(Stream stream, XlFileFormat fileFormat)
        {
            bool xlsx = fileFormat == XlFileFormat.xlOpenXMLWorkbook;
            var book = xlsx == IsXlsx ? this : copyTo(xlsx ? (Npoi.IWorkbook)new XSSFWorkbook() : new HSSFWorkbook());
            book.Book.Write(stream, true);
        }

        private Workbook copyTo(Npoi.IWorkbook target)
        {
            var to = new Workbook(target);
            foreach (var from in sheets)
            {
                var sheet = (Worksheet)to.Add();
                sheet.Name = from.Name;
                if (from.ZoomSet != null)
                    sheet.Zoom = from.ZoomSet.Value;
                int lastColumn = 0;
                foreach (IRow row in from.Rows())
                {
                    lastColumn = Math.Max(lastColumn, row.LastCellNum);
                    if (row.Height != from.Sheet.DefaultRowHeight)
                        sheet.RowAt(row.RowNum + 1).HeightInPoints = row.HeightInPoints;
                    foreach (ICell cell in row.Cells)
                    {
                        ICell copy = sheet.CellAt(cell.RowIndex + 1, cell.ColumnIndex + 1);
                        Worksheet.CopyValue(cell, copy);
                        copyStyle(cell, to, copy);
                    }
                }
                for (int c = 0; c < lastColumn; c++)
                    sheet.Sheet.SetColumnWidth(c, from.Sheet.GetColumnWidth(c));
            }
            return to;
        }

        private void copyStyle(ICell cell, Workbook to, ICell target)
        {
            ICellStyle s = cell.CellStyle;
            Npoi.IFont f = s.GetFont(Book);
            byte[] fontRgb = f is XSSFFont xf ? xf.GetXSSFColor()?.RGB : ((HSSFFont)f).GetHSSFColor((HSSFWorkbook)Book)?.GetTriplet();
            byte[] fillRgb = s.FillPattern == FillPattern.SolidForeground ? s.FillForegroundColorColor?.RGB : null;
            to.ChangeStyle(target, "copy" + s.Index, (ns, nf) =>
            {
                ns.Alignment = s.Alignment;
                ns.VerticalAlignment = s.VerticalAlignment;
                ns.WrapText = s.WrapText;
                ns.DataFormat = to.Book.CreateDataFormat().GetFormat(s.GetDataFormatString());
                copyFace(f, nf);
                if (fontRgb != null)
                    to.SetFontColor(nf, Color.FromArgb(fontRgb[0], fontRgb[1], fontRgb[2]));
                if (fillRgb != null)
                    to.SetFill(ns, Color.FromArgb(fillRgb[0], fillRgb[1], fillRgb[2]));
            });
        }

        static void copyFace(Npoi.IFont from, Npoi.IFont to)
        {
            to.FontName = from.FontName;
            to.FontHeight = from.FontHeight;
            to.IsBold = from.IsBold;
            to.IsItalic = from.IsItalic;
        }

        /// <summary>Gives the cell a copy of its style with one change; equal changes share one style.</summary>
        internal void ChangeStyle(ICell cell, string change, Action<ICellStyle, Npoi.IFont> apply)
        {
            ICellStyle old = cell.CellStyle;
            string key = old.Index + "|" + change;
            if (!derivedStyles.TryGetValue(key, out short index))
            {
                ICellStyle style = Book.CreateCellStyle();
                style.CloneStyleFrom(old);
                Npoi.IFont oldFont = old.GetFont(Book), font = Book.CreateFont();
                copyFace(oldFont, font);
                font.Underline = oldFont.Underline;
                font.Color = oldFont.Color;
                if (oldFont is XSSFFont xOld && xOld.GetXSSFColor() != null)
                    ((XSSFFont)font).SetColor(xOld.GetXSSFColor());
                apply(style, font);
                style.SetFont(font);
                derivedStyles[key] = index = style.Index;
            }
            cell.CellStyle = Book.GetCellStyleAt(index);
        }

        internal void SetFill(ICellStyle style, Color color)
        {
            style.FillPattern = FillPattern.SolidForeground;
            if (style is XSSFCellStyle xs)
                xs.SetFillForegroundColor(new XSSFColor(new[] { color.R, color.G, color.B }));
            else
                style.FillForegroundColor = nearestColor(color);
        }

        internal void SetFontColor(Npoi.IFont font, Color color)
        {
            if (font is XSSFFont xf)
                xf.SetColor(new XSSFColor(new[] { color.R, color.G, color.B }));
            else
                font.Color = nearestColor(color);
        }

        // xls has a palette of 56 colours.
        private short nearestColor(Color color) =>
            ((HSSFWorkbook)Book).GetCustomPalette().FindSimilarColor(color.R, color.G, color.B).Indexed;
    }

    internal sealed class Worksheet : IWorksheet
    {
        private readonly Workbook book;
        internal readonly ISheet Sheet;
        internal int? ZoomSet;
        private int version, usedVersion = -1;
        private CellRange used;

        internal Worksheet(Workbook book, ISheet sheet)
        {
            this.book = book;
            Sheet = sheet;
        }

        internal Workbook Book => book;
        internal int MaxRows => book.IsXlsx ? 1048576 : 65536;
        internal int MaxColumns => book.IsXlsx ? 16384 : 256;

        public string Name
        {
            get => Sheet.SheetName;
            set
            {
                if (!string.IsNullOrEmpty(value))
                    book.Book.SetSheetName(Index - 1, value);
            }
        }

        public int Index => book.Book.GetSheetIndex(Sheet) + 1;
        public IRange Cells => new CellRange(this, 1, 1, MaxRows, MaxColumns);
        public IRange Range => Cells;

        public int Zoom
        {
            set
            {
                ZoomSet = value;
                Sheet.SetZoom(value);
            }
        }

        /// <summary>From A1 to the last row and column holding a cell, as the callers count rows and columns from 1.</summary>
        public IRange UsedRange
        {
            get
            {
                if (usedVersion != version)
                {
                    int r2 = 1, c2 = 1;
                    foreach (IRow row in Rows())
                    {
                        if (row.LastCellNum <= 0)
                            continue;
                        r2 = Math.Max(r2, row.RowNum + 1);
                        c2 = Math.Max(c2, row.LastCellNum);
                    }
                    used = new CellRange(this, 1, 1, r2, c2);
                    usedVersion = version;
                }
                return used;
            }
        }

        internal IEnumerable<IRow> Rows()
        {
            var rows = Sheet.GetRowEnumerator();
            while (rows.MoveNext())
                yield return (IRow)rows.Current;
        }

        internal int LastRow => Sheet.LastRowNum + 1;

        internal ICell Cell(int row, int column) => Sheet.GetRow(row - 1)?.GetCell(column - 1);

        internal IRow RowAt(int row) => Sheet.GetRow(row - 1) ?? Sheet.CreateRow(row - 1);

        internal ICell CellAt(int row, int column)
        {
            IRow r = RowAt(row);
            ICell cell = r.GetCell(column - 1);
            if (cell == null)
            {
                version++;
                cell = r.CreateCell(column - 1);
            }
            return cell;
        }

        internal void RemoveCell(int row, int column)
        {
            IRow r = Sheet.GetRow(row - 1);
            ICell cell = r?.GetCell(column - 1);
            if (cell == null)
                return;
            version++;
            r.RemoveCell(cell);
            if (r.LastCellNum <= 0)
                Sheet.RemoveRow(r);
        }

        internal object GetValue(int row, int column)
        {
            ICell cell = Cell(row, column);
            if (cell == null)
                return null;
            CellType type = cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType;
            switch (type)
            {
                case CellType.Numeric:
                    return DateUtil.IsCellDateFormatted(cell) ? (object)cell.DateCellValue.Value : cell.NumericCellValue;
                case CellType.String:
                    return cell.StringCellValue;
                case CellType.Boolean:
                    return cell.BooleanCellValue;
                default:
                    return null;
            }
        }

        internal string GetDisplayText(int row, int column)
        {
            ICell cell = Cell(row, column);
            return cell == null ? "" : new DataFormatter().FormatCellValue(cell, book.Evaluator);
        }

        /// <summary>
        /// Numbers are stored as doubles and dates with a date format. A leading apostrophe marks text
        /// and is dropped, as Excel does. null or DBNull empties the cell and keeps its format. A text
        /// cell is emptied first: NPOI would keep an inline string's text and only add the new value.
        /// </summary>
        internal void SetValue(int row, int column, object value)
        {
            if (value == null || value is DBNull)
            {
                Cell(row, column)?.SetBlank();
                return;
            }
            ICell cell = CellAt(row, column);
            if (cell.CellType == CellType.String)
                cell.SetBlank();
            TypeCode code = Convert.GetTypeCode(value);
            if (value is string s)
                cell.SetCellValue(s.StartsWith("'") ? s.Substring(1) : s);
            else if (value is DateTime d)
            {
                cell.SetCellValue(d);
                if (!DateUtil.IsCellDateFormatted(cell))
                    book.ChangeStyle(cell, "date", (st, f) => st.DataFormat = book.Book.CreateDataFormat().GetFormat("yyyy-mm-dd hh:mm:ss"));
            }
            else if (value is bool b)
                cell.SetCellValue(b);
            else if (code >= TypeCode.SByte && code <= TypeCode.Decimal)
                cell.SetCellValue(Convert.ToDouble(value));
            else
                cell.SetCellValue(value.ToString());
        }

        internal static void CopyValue(ICell from, ICell to)
        {
            switch (from.CellType)
            {
                case CellType.Formula:
                    to.SetCellFormula(from.CellFormula);
                    break;
                case CellType.Error:
                    to.SetCellErrorValue(from.ErrorCellValue);
                    break;
                case CellType.Numeric:
                    to.SetCellValue(from.NumericCellValue);
                    break;
                case CellType.String:
                    to.SetCellValue(from.StringCellValue);
                    break;
                case CellType.Boolean:
                    to.SetCellValue(from.BooleanCellValue);
                    break;
                default:
                    to.SetBlank();
                    break;
            }
        }

        /// <summary>Moves value and format; an absent source empties the target.</summary>
        internal void MoveCell(int fromRow, int fromColumn, int toRow, int toColumn)
        {
            ICell from = Cell(fromRow, fromColumn);
            if (from == null)
            {
                RemoveCell(toRow, toColumn);
                return;
            }
            ICell to = CellAt(toRow, toColumn);
            to.CellStyle = from.CellStyle;
            CopyValue(from, to);
            RemoveCell(fromRow, fromColumn);
        }
    }
}
