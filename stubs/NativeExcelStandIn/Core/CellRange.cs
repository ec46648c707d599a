// Stand-in for the commercial Excel library (not served), for running this project here: a block of
// cells of one sheet, read and written through NPOI.
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace NativeExcel.Core
{
    public class CellRange : IRange
    {
        private enum Kind { Cells, Rows, Columns }

        private readonly Worksheet sheet;
        private readonly int r1, c1, r2, c2;
        private readonly Kind kind;

        internal CellRange(Worksheet sheet, int row1, int column1, int row2, int column2)
            : this(sheet, row1, column1, row2, column2, Kind.Cells)
        {
        }

        private CellRange(Worksheet sheet, int row1, int column1, int row2, int column2, Kind kind)
        {
            this.sheet = sheet;
            r1 = row1;
            c1 = column1;
            r2 = row2;
            c2 = column2;
            this.kind = kind;
        }

        public int Row => r1;
        public int Column => c1;
        public int RowsCount => r2 - r1 + 1;
        public int ColumnsCount => c2 - c1 + 1;
        public int CellsCount => (int)Math.Min(int.MaxValue, (long)RowsCount * ColumnsCount);

        /// <summary>Rows of Rows, columns of Columns, else cells.</summary>
        public int Count => kind == Kind.Rows ? RowsCount : kind == Kind.Columns ? ColumnsCount : CellsCount;

        public IRange Rows => new CellRange(sheet, r1, c1, r2, c2, Kind.Rows);
        public IRange Columns => new CellRange(sheet, r1, c1, r2, c2, Kind.Columns);

        public IRange this[int row, int column] => cell(r1 + row - 1, c1 + column - 1);

        public IRange this[int row1, int column1, int row2, int column2] =>
            new CellRange(sheet, r1 + row1 - 1, c1 + column1 - 1, r1 + row2 - 1, c1 + column2 - 1);

        /// <summary>The index-th column of Columns, row of Rows, else cell counted row by row.</summary>
        public IRange this[int index]
        {
            get
            {
                int i = index - 1;
                if (kind == Kind.Columns)
                    return new CellRange(sheet, r1, c1 + i, r2, c1 + i);
                if (kind == Kind.Rows)
                    return new CellRange(sheet, r1 + i, c1, r1 + i, c2);
                return cell(r1 + i / ColumnsCount, c1 + i % ColumnsCount);
            }
        }

        /// <summary>The first cell's value: double, DateTime, string, bool or null.</summary>
        public object Value
        {
            get => sheet.GetValue(r1, c1);
            set => forEachCell((r, c) => sheet.SetValue(r, c, value));
        }

        /// <summary>The first cell's text as formatted in the sheet.</summary>
        public object DisplayValue => sheet.GetDisplayText(r1, c1);

        /// <summary>The first cell as "$E$20", a block as "$A$1:$E$20".</summary>
        public string Address()
        {
            string first = "$" + CellReference.ConvertNumToColString(c1 - 1) + "$" + r1;
            return RowsCount == 1 && ColumnsCount == 1
                ? first
                : first + ":$" + CellReference.ConvertNumToColString(c2 - 1) + "$" + r2;
        }

        public IEnumerator GetEnumerator()
        {
            for (int r = r1; r <= r2; r++)
                for (int c = c1; c <= c2; c++)
                    yield return cell(r, c);
        }

        /// <summary>Fits the width of each column of the range to its content.</summary>
        public void Autofit()
        {
            for (int c = c1; c <= c2; c++)
                sheet.Sheet.AutoSizeColumn(c - 1);
        }

        /// <summary>In characters, of the first column; setting sets all columns.</summary>
        public double ColumnWidth
        {
            get => sheet.Sheet.GetColumnWidth(c1 - 1) / 256.0;
            set
            {
                for (int c = c1; c <= c2; c++)
                    sheet.Sheet.SetColumnWidth(c - 1, (int)(value * 256));
            }
        }

        /// <summary>In points.</summary>
        public double RowHeight
        {
            set
            {
                for (int r = r1; r <= r2; r++)
                    sheet.RowAt(r).HeightInPoints = (float)value;
            }
        }

        public XlVAlign VerticalAlignment
        {
            set => changeStyle("valign", (s, f) => s.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center);
        }

        public IFont Font => new RangeFont(this);
        public IInterior Interior => new RangeInterior(this);

        /// <summary>Shifts the cells from the range down by its height, within its columns.</summary>
        public void Insert()
        {
            for (int r = sheet.LastRow; r >= r1; r--)
                for (int c = c1; c <= c2; c++)
                    sheet.MoveCell(r, c, r + RowsCount, c);
        }

        /// <summary>Shifts the cells from the range right by its width, within its rows.</summary>
        public void Insert(XlInsertShiftDirection shift)
        {
            for (int r = r1; r <= r2; r++)
            {
                IRow row = sheet.Sheet.GetRow(r - 1);
                for (int c = row?.LastCellNum ?? 0; c >= c1; c--)
                    sheet.MoveCell(r, c, r, c + ColumnsCount);
            }
        }

        /// <summary>Gives every cell the format of the source, repeating the source over the range.</summary>
        public void PasteFrom(IRange source, XlPasteType pasteType, bool skipBlanks)
        {
            var from = (CellRange)source;
            forEachCell((r, c) =>
            {
                ICell src = from.sheet.Cell(from.r1 + (r - r1) % from.RowsCount, from.c1 + (c - c1) % from.ColumnsCount);
                if (src == null && skipBlanks)
                    return;
                ICell target = sheet.CellAt(r, c);
                if (src == null)
                    target.CellStyle = sheet.Book.Book.GetCellStyleAt(0);
                else if (from.sheet.Book == sheet.Book)
                    target.CellStyle = src.CellStyle;
                else
                    throw new NotSupportedException("Pasting formats between workbooks");
            });
        }

        /// <summary>Removes values and formats.</summary>
        public void Clear()
        {
            for (int r = r1; r <= Math.Min(r2, sheet.LastRow); r++)
                for (int c = c1; c <= c2; c++)
                {
                    IRow row = sheet.Sheet.GetRow(r - 1);
                    if (row == null || c > row.LastCellNum)
                        break;
                    sheet.RemoveCell(r, c);
                }
        }

        /// <summary>Writes the table from the range's first cell, headers (column names) first.</summary>
        public void SetDataTable(DataTable table, bool withHeaders)
        {
            int r = r1;
            if (withHeaders)
            {
                for (int j = 0; j < table.Columns.Count; j++)
                    sheet.SetValue(r, c1 + j, table.Columns[j].ColumnName);
                r++;
            }
            foreach (DataRow row in table.Rows)
            {
                for (int j = 0; j < table.Columns.Count; j++)
                    sheet.SetValue(r, c1 + j, row[j]);
                r++;
            }
        }

        private CellRange cell(int row, int column) => new CellRange(sheet, row, column, row, column);

        private void forEachCell(Action<int, int> action)
        {
            for (int r = r1; r <= r2; r++)
                for (int c = c1; c <= c2; c++)
                    action(r, c);
        }

        private void changeStyle(string change, Action<ICellStyle, NPOI.SS.UserModel.IFont> apply) =>
            forEachCell((r, c) => sheet.Book.ChangeStyle(sheet.CellAt(r, c), change, apply));

        private sealed class RangeFont : IFont
        {
            private readonly CellRange range;
            internal RangeFont(CellRange range) => this.range = range;

            public Color Color { set => range.changeStyle("font" + value.ToArgb(), (s, f) => range.sheet.Book.SetFontColor(f, value)); }
            public bool Bold { set => range.changeStyle("bold" + value, (s, f) => f.IsBold = value); }
            public double Size { set => range.changeStyle("size" + value, (s, f) => f.FontHeightInPoints = value); }
        }

        private sealed class RangeInterior : IInterior
        {
            private readonly CellRange range;
            internal RangeInterior(CellRange range) => this.range = range;

            public Color Color { set => range.changeStyle("fill" + value.ToArgb(), (s, f) => range.sheet.Book.SetFill(s, value)); }
        }
    }
}
