/*
 * Adapts Excel's interop model to the add-in's table interfaces by treating the active cell as the
 * top-left corner of a table that is written in place, not created. The input-focus methods and
 * InsertTable re-anchor currentTable at the active cell. InsertObject, InsertImage and GetCellSize
 * then address cells by 1-based offsets from that anchor, so an anchor must be set before they are
 * called. Values go through PExcelOb. Pictures are added to the active sheet's shapes and scaled
 * to a cell-sized bound, and the cell's column and row are enlarged to hold them.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using Renraro.Drawing;

namespace Renraro.AddIn.Office.SearchPanel
{
    public class PExcelHelper : IOfficeTableHelper, IOfficeTable
    {
        /// <summary>
        /// This is the anchor set by the interface entry points, and cell (1,1) is this cell
        /// itself.
        /// </summary>
        private Range currentTable;
        private Microsoft.Office.Interop.Excel.Application application;

        public PExcelHelper(object application)
        {
            // The field stays null if the argument is not an Excel Application.
            this.application = application as Microsoft.Office.Interop.Excel.Application;
            PExcelOb.SetUpCulture(Application);
        }

        public Microsoft.Office.Interop.Excel.Application Application
        {
            get { return application; }
            set { application = value; }
        }

        /// <summary>
        /// This is null when the active sheet is not a worksheet, for example a chart sheet.
        /// </summary>
        private Worksheet activeSheet { get { return application.ActiveSheet as Worksheet; } }

        /// <summary>
        /// Rows and columns are ignored: nothing is inserted, the active cell becomes the anchor,
        /// and this object serves as the table.
        /// </summary>
        IOfficeTable IOfficeTableHelper.InsertTable(int rows, int columns)
        {
            this.currentTable = this.application.ActiveWindow.ActiveCell;
            return this;
        }

        void IOfficeTableHelper.InsertPictureAtInputFocus(string filename, Size imageSize)
        {
            this.currentTable = this.application.ActiveWindow.ActiveCell;
            this.insertPictureAtCell(filename, imageSize, this.getTableCell(1, 1));
        }

        void IOfficeTableHelper.InsertValueAtInputFocus(string value)
        {
            this.currentTable = this.application.ActiveWindow.ActiveCell;
            Range cell = this.getTableCell(1, 1);
            PExcelOb excelOb = new PExcelOb(cell);
            excelOb["Value2"] = value;
        }

        void IOfficeTable.InsertObject(int rowIndex, int columnIndex, object value)
        {
            Range cell = this.getTableCell(rowIndex, columnIndex);

            if (cell!=null)
            {
                try
                {
                    // This only warns, and the write is still attempted; any resulting error is
                    // reported by the catch below.
                    if(!cell.AllowEdit) System.Windows.Forms.MessageBox.Show(string.Format("For row[{0}] col[{1}] does not allow editing", rowIndex, columnIndex));
                    PExcelOb cellOb = new PExcelOb(cell);
                    cellOb["Value2"] = value;

                    // The whole column is autofitted to its content, then its width is capped at
                    // 30 characters so a long value cannot widen it without limit.
                    PExcelOb columnOb = new PExcelOb(cellOb["EntireColumn"]);
                    columnOb.Invoke("AutoFit", null);
                    cellOb["ColumnWidth"] = Math.Min((double)cellOb["ColumnWidth"], 30d);
                }
                catch (Exception ex)
                {
                    // Errors are shown and swallowed, so one failing cell does not stop the
                    // caller's remaining inserts.
                    System.Windows.Forms.MessageBox.Show(string.Format("For row[{0}] col[{1}];{2}\r\n{3}", rowIndex, columnIndex, ex.Message, ex.StackTrace));
                }
            }
        }

        void IOfficeTable.InsertImage(int rowIndex, int columnIndex, Image image, Size preferedDisplaySize)
        {
            if (image == null) return;
            Range cell = this.getTableCell(rowIndex, columnIndex);
            // AddPicture loads from a file, so ActionAsFile supplies a path for the image.
            image.ActionAsFile(filename => insertPictureAtCell(filename, image.Size, cell));
        }

        SizeF IOfficeTable.GetCellSize(int rowIndex, int columnIndex)
        {
            Range range = this.getTableCell(rowIndex, columnIndex);
            return new SizeF(Convert.ToSingle(range.Width), Convert.ToSingle(range.Height));
        }

        private Range getTableCell(int rowIndex, int columnIndex)
        {
            // Range indexing is relative to the anchor, so (2,3) is one row down and two columns
            // right of it.
            return this.currentTable[rowIndex, columnIndex] as Range;
        }

        private void insertPictureAtCell(string filename, Size imageSize, Range cell)
        {
            if (cell == null) return;
            PExcelOb shapes = new PExcelOb(this.activeSheet.Shapes);
            PExcelOb cellOb = new PExcelOb(cell);
            // The value passed on as the bound is (cell width, row height), with each side at
            // least 70 points, so an image never shrinks below that.
            double cellHeight = Math.Max((double)cellOb["RowHeight"], 70d);
            double cellWidth = Math.Max((double)cellOb["Width"], 70d);
            Size fitImageSize = PImageCalc.CalcFitSize(imageSize, new Size((int)cellWidth, (int)cellHeight));

            // The picture is placed at the cell's top-left at its natural size, not linked to the
            // file but saved with the workbook; the scaling below then resizes it.
            Shape imageShape = shapes.Invoke(
                "AddPicture",
                filename, MsoTriState.msoFalse, MsoTriState.msoCTrue,
                Convert.ToSingle(cell.Left),
                Convert.ToSingle(cell.Top),
                Convert.ToSingle(imageSize.Width),
                Convert.ToSingle(imageSize.Height)
                ) as Shape;
            // For example, a 200x100 image with CalcFitSize returning 70x35 gives a factor of 0.35
            // on both axes.
            float scaleByX = (float)fitImageSize.Width / (float)imageSize.Width;
            float scaleByY = (float)fitImageSize.Height / (float)imageSize.Height;

            var msoScaleFrom = MsoScaleFrom.msoScaleFromTopLeft;
            // The column and row grow to hold the fitted image but never shrink.
            cell.ColumnWidth = Math.Max(calcColumnWidth(cell, fitImageSize.Width), Convert.ToSingle(cell.ColumnWidth));
            cell.RowHeight = Math.Max(fitImageSize.Height, Convert.ToSingle(cell.RowHeight));
            // The aspect ratio is unlocked so each axis takes its own factor, and scaling from the
            // top-left keeps the picture pinned to the cell corner.
            if (imageShape != null) imageShape.LockAspectRatio = MsoTriState.msoFalse;
            imageShape?.ScaleWidth(scaleByX, MsoTriState.msoFalse, msoScaleFrom);
            imageShape?.ScaleHeight(scaleByY, MsoTriState.msoFalse, msoScaleFrom);
        }
        /// <summary>
        /// Converts points to character-based ColumnWidth using the column's current ratio; for
        /// example, 8.43 characters over 48 points is about 0.176 per point, so 70 points needs
        /// about 12.3.
        /// </summary>
        private float calcColumnWidth(Range cell, float requiredCellWidth)
        {
            float columnWidthInChars = Convert.ToSingle(cell.ColumnWidth);
            float charsPerPoint = columnWidthInChars / Convert.ToSingle(cell.Width) ;
            return requiredCellWidth * charsPerPoint;
        }
    }
}
