/*
 * Carries out table, picture and text insertion for PowerPoint through the IOfficeTableHelper and
 * IOfficeTable interfaces. InsertTable adds a table to the slide that holds the current selection
 * and remembers it. The per-cell methods then address that table by 1-based row and column.
 * Pictures are added at native size at a target rectangle's top-left corner, then scaled so they
 * fit it. Text and pictures "at input focus" go into the selected shapes, or into a default box
 * when nothing suitable is selected.
 */
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Renraro.Drawing;
using System.Drawing;

namespace Renraro.AddIn.Office.SearchPanel {
    public class PPowerPointHelper : IOfficeTableHelper, IOfficeTable {
        /// <summary>
        /// Set only by InsertTable. The cell methods dereference it, so InsertTable must be called
        /// before them.
        /// </summary>
        private Table currentTable;

        public PPowerPointHelper(object application) {
            // Becomes null when the object passed in is not a PowerPoint application.
            Application = application as Application;
        }

        public Microsoft.Office.Interop.PowerPoint.Application Application { get; set; }
        /// <summary>
        /// Index of the slide holding the active window's selection; both table and picture inserts
        /// target this slide.
        /// </summary>
        int currenctSlide {
            get {
                return Application.ActiveWindow.Selection.SlideRange.SlideIndex;
            }
        }
        IOfficeTable IOfficeTableHelper.InsertTable(int rows, int columns) {
            int currentSlide = Application.ActiveWindow.Selection.SlideRange.SlideIndex;
            var slide = Application.ActivePresentation.Slides[currentSlide];
            var currentShapes = slide.Shapes;
            // Adds the table at left 30, top 110, width 660 and height 50 points.
            var tableShape = currentShapes.AddTable(rows, columns, 30, 110, 660, 50);
            tableShape.Select(MsoTriState.msoTrue);
            currentTable = tableShape.Table;
            // Returns this instance, so the caller fills the new table through the IOfficeTable
            // side of the same object.
            return this;
        }
        void IOfficeTableHelper.InsertPictureAtInputFocus(string filename, Size imageSize) {
            var inputRectangle = defaultInputRectangle();
            // With shapes or text selected, the picture is fitted into the selected shapes' bounds;
            // otherwise into the default 50x50 box at (350,50).
            if (shapesOrTextSelected()) {
                var rng = Application.ActiveWindow.Selection.ShapeRange;
                inputRectangle = new RectangleF(rng.Left, rng.Top, rng.Width, rng.Height);
            }
            insertPictureAtCell(filename, imageSize, inputRectangle);

        }

        RectangleF defaultInputRectangle() {
            return new RectangleF(350, 50, 50, 50);
        }

        // Only a shape or text selection has a ShapeRange and a TextRange; a slide selection has neither.
        bool shapesOrTextSelected() {
            var selectionType = Application.ActiveWindow.Selection.Type;
            return selectionType == PpSelectionType.ppSelectionShapes || selectionType == PpSelectionType.ppSelectionText;
        }

        void IOfficeTableHelper.InsertValueAtInputFocus(string value) {
            // Without shapes or text selected a text box is created and selected first, because the
            // insert below needs a selection with a TextRange.
            if (!shapesOrTextSelected()) {
                var slide = Application.ActivePresentation.Slides[currenctSlide];
                var infoBox = slide.Shapes;
                var rec = defaultInputRectangle();
                var valueInfo = infoBox.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal,
                    rec.Left, rec.Top, rec.Width, rec.Height);
                valueInfo.Select(MsoTriState.msoTrue);
            }
            Application.ActiveWindow.Selection.TextRange.InsertBefore(value);
        }
        /// <summary>
        /// A null value becomes empty text. Doubles are right-aligned, while every other value
        /// keeps the default alignment. Out-of-range indices are skipped silently.
        /// </summary>
        void IOfficeTable.InsertObject(int rowIndex, int columnIndex, object value) {
            var cell = getTableCell(rowIndex, columnIndex);
            if (cell != null) {
                cell.Shape.TextFrame.TextRange.Text = value != null ? value.ToString() ?? "" : "";
                if (value is double) {
                    cell.Shape.TextFrame.TextRange.ParagraphFormat.Alignment = PpParagraphAlignment.ppAlignRight;
                }
            }
        }
        /// <summary>
        /// The picture becomes a separate shape placed over the cell's bounds rather than content
        /// of the cell; ActionAsFile supplies the file name the insert needs.
        /// </summary>
        void IOfficeTable.InsertImage(int rowIndex, int columnIndex, Image image, Size preferedDisplaySize) {
            if (image == null)
                return;
            var cell = getTableCell(rowIndex, columnIndex);
            if (cell != null) {
                var cellBounds = new RectangleF(cell.Shape.Left, cell.Shape.Top, cell.Shape.Width, cell.Shape.Height);
                image.ActionAsFile((filename) => insertPictureAtCell(filename, image.Size, cellBounds));
            }
        }

        /// <summary>
        /// Adds the picture at its pixel size at the rectangle's top-left, linked false and saved
        /// with the document. Width and height are then scaled independently by fitted size over
        /// native size. Example: if CalcFitSize returns 100x50 for a 200x100 image, both factors
        /// are 0.5.
        /// </summary>
        private void insertPictureAtCell(string filename, Size imageSize, RectangleF cellBounds) {
            var height = cellBounds.Height; var width = cellBounds.Width;
            var fittedSize = PImageCalc.CalcFitSize(imageSize, new Size((int)width, (int)height));
            var slide = Application.ActivePresentation.Slides[currenctSlide];
            var currentShapes = slide.Shapes;
            var shape = currentShapes.AddPicture(filename, MsoTriState.msoFalse, MsoTriState.msoCTrue,
                cellBounds.Left, cellBounds.Top, imageSize.Width, imageSize.Height);
            var scaleWidth = (float)fittedSize.Width / (float)imageSize.Width;
            var scaleHeight = (float)fittedSize.Height / (float)imageSize.Height;
            // Without unlocking the aspect ratio, each Scale call would also resize the other
            // dimension.
            shape.LockAspectRatio = MsoTriState.msoFalse;
            shape.ScaleWidth(scaleWidth, MsoTriState.msoFalse, MsoScaleFrom.msoScaleFromTopLeft);
            shape.ScaleHeight(scaleHeight, MsoTriState.msoFalse, MsoScaleFrom.msoScaleFromTopLeft);
        }

        /// <summary>
        /// The cell is used without a null check, so both indices must be in range.
        /// </summary>
        SizeF IOfficeTable.GetCellSize(int rowIndex, int columnIndex) {
            var cell = getTableCell(rowIndex, columnIndex);
            return new SizeF(System.Convert.ToSingle(cell.Shape.Width), System.Convert.ToSingle(cell.Shape.Height));
        }

        /// <summary>
        /// Indices are 1-based; out-of-range values for either row or column give null.
        /// </summary>
        private Cell getTableCell(int rowIndex, int columnIndex) {
            var row = getTableRow(rowIndex);
            if (row != null) {
                if (columnIndex > 0 & columnIndex <= row.Cells.Count)
                    return row.Cells[columnIndex];
            }
            return null;
        }

        private Row getTableRow(int rowIndex) {
            if (rowIndex > 0 && rowIndex <= currentTable.Rows.Count) {
                return currentTable.Rows[rowIndex];
            } else {
                return null;
            }
        }
    }
}
