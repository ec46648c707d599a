/*
 * Carries out table, picture and text insertion for Word through the IOfficeTableHelper and
 * IOfficeTable interfaces. InsertTable adds a table at the selection and keeps it for the per-cell
 * methods, which use 1-based row and column indices. Text and pictures inserted at the input focus
 * go at the selection, which is then moved one character to the right. Table images are added
 * inline in a cell and scaled by percentage to fit it.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using Renraro.Drawing;
using System;
using System.Reflection;
using System.Windows.Forms;
using Ref = System.Reflection;

namespace Renraro.AddIn.Office.SearchPanel {
    public class PWordHelper : IOfficeTableHelper, IOfficeTable {
        private Table currentTable;
        private Microsoft.Office.Interop.Word.Application application;
        public PWordHelper(object application) {
            // Becomes null when the object passed in is not a Word application.
            this.application = application as Microsoft.Office.Interop.Word.Application;
        }
        public Microsoft.Office.Interop.Word.Application Application { get => application; set => application = value; }

        IOfficeTable IOfficeTableHelper.InsertTable(int rows, int columns) {
            var doc = application.ActiveDocument;
            var sel = doc.Application.Selection;
            var range = sel.Range;
            // The table replaces the selection's range, and it stays the target of all later cell
            // calls until the next InsertTable.
            currentTable = doc.Tables.AddOld(range, rows, columns);
            return this;
        }

        void IOfficeTableHelper.InsertPictureAtInputFocus(string filename, System.Drawing.Size imageSize) {
            var doc = application.ActiveDocument;
            var sel = doc.Application.Selection;
            var range = sel.Range;
            object trueObj = true;
            // Inserted inline at the selection, with SaveWithDocument true and no file link.
            var shape = range.InlineShapes.AddPicture(filename, Ref.Missing.Value, ref trueObj, Ref.Missing.Value);
            object unit = Microsoft.Office.Interop.Word.WdUnits.wdCharacter;
            object countingItems = 1;
            // An inline picture counts as one character, so one step right puts the cursor past
            // it.
            sel.MoveRight(ref unit, ref countingItems, Type.Missing);

        }

        void IOfficeTableHelper.InsertValueAtInputFocus(string value) {
            var doc = application.ActiveDocument;
            var sel = doc.Application.Selection;
            // InsertBefore extends the selection over the new text, and the move right afterwards
            // leaves the cursor after it.
            sel.InsertBefore(value);
            object unit = Microsoft.Office.Interop.Word.WdUnits.wdCharacter;
            object countingItems = 1;
            sel.MoveRight(ref unit, ref countingItems, Type.Missing);
        }
        void IOfficeTable.InsertObject(int rowIndex, int columnIndex, object value) {
            var cell = getTableCell(rowIndex, columnIndex);
            if (cell != null) {
                // A null value becomes empty text, appended to whatever the cell already contains.
                cell.Range.InsertAfter(value != null ? value.ToString() ?? "" : "");
                if (value is double) {
                    // Alignment is applied through the selection, so the cell is selected first;
                    // the user's selection is put back afterwards.
                    var selection = application.ActiveDocument.Application.Selection;
                    var userRange = selection.Range;
                    cell.Range.Select();
                    selection.ParagraphFormat.Alignment = Microsoft.Office.Interop.Word.WdParagraphAlignment.wdAlignParagraphRight;
                    userRange.Select();

                }
            }
        }
        /// <summary>
        /// The target height is capped at the cell width. Example: a cell 100 wide and 150 high
        /// gives a 100x100 target, while 100x20 stays 100x20.
        /// </summary>
        void IOfficeTable.InsertImage(int rowIndex, int columnIndex, System.Drawing.Image image, System.Drawing.Size preferedDisplaySize) {
            if (image == null)
                return;
            var cell = getTableCell(rowIndex, columnIndex);
            var cellSize = ((IOfficeTable)this).GetCellSize(rowIndex, columnIndex);
            var minDimension = Math.Min(cellSize.Height, cellSize.Width);
            var cellSizeAdjusted = new System.Drawing.SizeF(cellSize.Width, minDimension);
            if (cell != null) {
                var fittedSize = PImageCalc.CalcFitSize(image.Size, cellSizeAdjusted.ToSize());
                object trueObj = true;
                Microsoft.Office.Interop.Word.InlineShape shape = null;
                // shape is assigned inside the callback and scaled only after ActionAsFile
                // returns.
                image.ActionAsFile((filename) =>
                {
                    shape = cell.Range.InlineShapes.AddPicture(filename, Type.Missing, ref trueObj, Type.Missing);
                });
                scaleAndShapeImage(image, ref shape, fittedSize);
            }
        }

        /// <summary>
        /// Converts the pixel size to a 96-dpi size using the image's own resolution, then sets
        /// percentage scales. Example: 300 px at 150 dpi gives 192, so a fitted height of 96 scales
        /// to 50%.
        /// </summary>
        private void scaleAndShapeImage(System.Drawing.Image image, ref Microsoft.Office.Interop.Word.InlineShape shape, System.Drawing.Size fittedSize) {
            var heightPoints = 96f / image.VerticalResolution * image.Height;
            var widthPoints = 96f / image.HorizontalResolution * image.Width;
            shape.ScaleHeight = (fittedSize.Height / heightPoints) * 100;
            shape.ScaleWidth = (fittedSize.Width / widthPoints) * 100;
        }

        /// <summary>
        /// The indices are not used: width and height come from the table's whole column and row
        /// collections.
        /// </summary>
        System.Drawing.SizeF IOfficeTable.GetCellSize(int rowIndex, int columnIndex) {
            return new System.Drawing.SizeF(currentTable.Columns.Width, currentTable.Rows.Height);
        }

        /// <summary>
        /// Indices are 1-based; an out-of-range row or column gives null.
        /// </summary>
        private Cell getTableCell(int rowIndex, int columnIndex) {
            if (rowIndex > 0 && rowIndex <= currentTable.Rows.Count) {
                var row = currentTable.Rows[rowIndex];

                if (columnIndex > 0 & columnIndex <= row.Cells.Count) {
                    return row.Cells[columnIndex];
                }
            }
            return null;
        }

    }
}
