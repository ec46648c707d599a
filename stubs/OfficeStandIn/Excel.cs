// Stand-in for the Excel host (Microsoft.Office.Interop.Excel), for running the add-in here: one plain in-memory worksheet
// that records cell values, column widths and row heights, and keeps the pictures placed on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        public Application()
        {
            var sheet = new Worksheet();
            ActiveSheet = sheet;
            ActiveWindow = new Window { ActiveCell = new Range(sheet, 1, 1) };
        }

        public Window ActiveWindow { get; }
        public object ActiveSheet { get; }
        public LanguageSettings LanguageSettings { get; } = new LanguageSettings();
    }

    public class Window
    {
        public Range ActiveCell { get; set; }
    }

    public class Worksheet
    {
        internal readonly Dictionary<(int row, int column), object> Values = new Dictionary<(int, int), object>();
        internal readonly Dictionary<int, double> ColumnWidths = new Dictionary<int, double>();
        internal readonly Dictionary<int, double> RowHeights = new Dictionary<int, double>();

        public Worksheet() { Shapes = new Shapes(this); }

        public Shapes Shapes { get; }
        /// <summary>All cells: [row, column] from A1.</summary>
        public Range Cells => new Range(this, 1, 1);

        internal double ColumnWidth(int column) => ColumnWidths.TryGetValue(column, out var w) ? w : 8.43;
        internal double RowHeight(int row) => RowHeights.TryGetValue(row, out var h) ? h : 15;
        /// <summary>Column width in points from its width in characters (7 px per character plus 5 px padding, at 0.75 pt per px).</summary>
        internal double ColumnPoints(int column) => (ColumnWidth(column) * 7 + 5) * 0.75;
    }

    /// <summary>One cell, or a whole column when row is 0. Sizes are boxed doubles, as Excel gives them.</summary>
    public class Range
    {
        private readonly Worksheet sheet;
        private readonly int row, column;

        internal Range(Worksheet sheet, int row, int column)
        {
            this.sheet = sheet;
            this.row = row;
            this.column = column;
        }

        public int Row => row;
        public int Column => column;

        /// <summary>Relative to this cell: [1, 1] is the cell itself.</summary>
        public object this[int RowIndex, int ColumnIndex] => new Range(sheet, row + RowIndex - 1, column + ColumnIndex - 1);

        public object Value2
        {
            get => sheet.Values.TryGetValue((row, column), out var v) ? v : null;
            set => sheet.Values[(row, column)] = value;
        }

        public bool AllowEdit => true;
        public object EntireColumn => new Range(sheet, 0, column);

        public object ColumnWidth
        {
            get => sheet.ColumnWidth(column);
            set => sheet.ColumnWidths[column] = Convert.ToDouble(value);
        }

        public object RowHeight
        {
            get => sheet.RowHeight(row);
            set => sheet.RowHeights[row] = Convert.ToDouble(value);
        }

        public object Width => sheet.ColumnPoints(column);
        public object Height => sheet.RowHeight(row);
        public object Left => Enumerable.Range(1, column - 1).Sum(c => sheet.ColumnPoints(c));
        public object Top => Enumerable.Range(1, Math.Max(row - 1, 0)).Sum(r => sheet.RowHeight(r));

        /// <summary>Fits the column to its longest value (one character of padding); an empty column keeps its width.</summary>
        public void AutoFit()
        {
            var lengths = sheet.Values.Where(v => v.Key.column == column).Select(v => (v.Value?.ToString() ?? "").Length).ToList();
            if (lengths.Count > 0)
                sheet.ColumnWidths[column] = lengths.Max() + 1;
        }
    }

    public class Shapes : IEnumerable
    {
        private readonly Worksheet sheet;
        private readonly List<Shape> shapes = new List<Shape>();

        internal Shapes(Worksheet sheet) { this.sheet = sheet; }

        /// <summary>Places the picture at the given bounds; its top-left cell is the cell at that corner.</summary>
        public Shape AddPicture(string Filename, MsoTriState LinkToFile, MsoTriState SaveWithDocument, float Left, float Top, float Width, float Height)
        {
            // Callers pass a cell's corner as single precision, so the edges are compared at that precision.
            int column = 1, row = 1;
            while ((float)(double)new Range(sheet, 1, column + 1).Left <= Left) column++;
            while ((float)(double)new Range(sheet, row + 1, 1).Top <= Top) row++;
            var shape = new Shape { Width = Width, Height = Height, TopLeftCell = new Range(sheet, row, column) };
            shapes.Add(shape);
            return shape;
        }

        public IEnumerator GetEnumerator() => shapes.GetEnumerator();
    }

    public class Shape
    {
        public Range TopLeftCell { get; internal set; }
        public float Width { get; set; }
        public float Height { get; set; }
        /// <summary>On for a new picture, as in Excel: scaling one side then scales the other too.</summary>
        public MsoTriState LockAspectRatio { get; set; } = MsoTriState.msoTrue;

        /// <summary>Scales from the top-left corner, relative to the current size.</summary>
        public void ScaleWidth(float Factor, MsoTriState RelativeToOriginalSize, MsoScaleFrom Scale)
        {
            Width *= Factor;
            if (LockAspectRatio != MsoTriState.msoFalse) Height *= Factor;
        }

        public void ScaleHeight(float Factor, MsoTriState RelativeToOriginalSize, MsoScaleFrom Scale)
        {
            Height *= Factor;
            if (LockAspectRatio != MsoTriState.msoFalse) Width *= Factor;
        }
    }
}
