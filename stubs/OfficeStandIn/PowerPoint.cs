// Stand-in for the PowerPoint host (Microsoft.Office.Interop.PowerPoint), for running the add-in here: a plain in-memory
// presentation of one slide that keeps the current selection and the text boxes, pictures and tables placed on it, in order.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    /// <summary>
    /// Application builds a one-slide presentation with an empty selection; the Shapes Add methods
    /// place shapes in order, and Shape.Select makes one of them the window's selection, which then
    /// reports its bounds and text.
    /// </summary>
    public enum PpSelectionType { ppSelectionNone = 0, ppSelectionShapes = 2, ppSelectionText = 3 }

    public enum PpParagraphAlignment { ppAlignRight = 3 }

    public class Application
    {
        public Application()
        {
            ActivePresentation = new Presentation(this);
            ActiveWindow = new DocumentWindow { Selection = new Selection(ActivePresentation.Slides[1]) };
        }

        public DocumentWindow ActiveWindow { get; }
        public Presentation ActivePresentation { get; }
    }

    public class DocumentWindow
    {
        public Selection Selection { get; internal set; }
    }

    public class Presentation
    {
        internal Presentation(Application application) { Slides = new Slides(new List<Slide> { new Slide(application, 1) }); }

        public Slides Slides { get; }
    }

    public class Slides
    {
        private readonly List<Slide> slides;
        internal Slides(List<Slide> slides) { this.slides = slides; }

        public Slide this[int index] => slides[index - 1];
    }

    public class Slide
    {
        internal Slide(Application application, int index)
        {
            SlideIndex = index;
            Shapes = new Shapes(application, this);
        }

        public int SlideIndex { get; }
        public Shapes Shapes { get; }
    }

    /// <summary>Nothing, or one shape, is selected.</summary>
    public class Selection
    {
        private Slide slide;
        private Shape shape;

        internal Selection(Slide slide) { this.slide = slide; }

        internal void Select(Slide slide, Shape shape)
        {
            this.slide = slide;
            this.shape = shape;
        }

        /// <summary>
        /// Only None or Shapes here; PowerPoint also reports slide and text selections.
        /// </summary>
        public PpSelectionType Type => shape == null ? PpSelectionType.ppSelectionNone : PpSelectionType.ppSelectionShapes;
        public SlideRange SlideRange => new SlideRange { SlideIndex = slide.SlideIndex };
        /// <summary>
        /// A copy of the bounds at this call, unlike PowerPoint, whose ShapeRange refers to the
        /// shapes themselves.
        /// </summary>
        public ShapeRange ShapeRange => new ShapeRange { Left = shape.Left, Top = shape.Top, Width = shape.Width, Height = shape.Height };
        public TextRange TextRange => shape.TextFrame.TextRange;
    }

    public class SlideRange
    {
        public int SlideIndex { get; internal set; }
    }

    public class ShapeRange
    {
        public float Left { get; internal set; }
        public float Top { get; internal set; }
        public float Width { get; internal set; }
        public float Height { get; internal set; }
    }

    public class Shapes : IEnumerable
    {
        private readonly Application application;
        private readonly Slide slide;
        private readonly List<Shape> shapes = new List<Shape>();

        internal Shapes(Application application, Slide slide)
        {
            this.application = application;
            this.slide = slide;
        }

        private Shape add(MsoShapeType type, float left, float top, float width, float height)
        {
            var shape = new Shape(application, slide) { Type = type, Left = left, Top = top, Width = width, Height = height };
            shapes.Add(shape);
            return shape;
        }

        public IEnumerator GetEnumerator() => shapes.GetEnumerator();

        /// <summary>The cells share the table's bounds equally.</summary>
        public Shape AddTable(int NumRows, int NumColumns, float Left, float Top, float Width, float Height)
        {
            var shape = add(MsoShapeType.msoTable, Left, Top, Width, Height);
            float w = Width / NumColumns, h = Height / NumRows;
            shape.Table = new Table(new Rows(Enumerable.Range(0, NumRows).Select(r => new Row(new Cells(
                Enumerable.Range(0, NumColumns).Select(c => new Cell(new Shape(application, slide)
                { Left = Left + c * w, Top = Top + r * h, Width = w, Height = h })).ToList()))).ToList()));
            return shape;
        }

        /// <summary>
        /// Orientation is ignored here, unlike PowerPoint, which sets the text direction from it.
        /// </summary>
        public Shape AddTextbox(MsoTextOrientation Orientation, float Left, float Top, float Width, float Height) => add(MsoShapeType.msoTextBox, Left, Top, Width, Height);

        /// <summary>A new picture has its aspect ratio locked, as in PowerPoint.</summary>
        public Shape AddPicture(string FileName, MsoTriState LinkToFile, MsoTriState SaveWithDocument, float Left, float Top, float Width, float Height)
        {
            // FileName is never read, and LinkToFile and SaveWithDocument are ignored, unlike
            // PowerPoint, which loads the image and fails on a missing file.
            var picture = add(MsoShapeType.msoPicture, Left, Top, Width, Height);
            picture.LockAspectRatio = MsoTriState.msoTrue;
            return picture;
        }
    }

    public class Shape
    {
        private readonly Application application;
        private readonly Slide slide;

        internal Shape(Application application, Slide slide)
        {
            this.application = application;
            this.slide = slide;
        }

        public MsoShapeType Type { get; internal set; }
        public float Left { get; set; }
        public float Top { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        /// <summary>While on, scaling one side scales the other too.</summary>
        public MsoTriState LockAspectRatio { get; set; } = MsoTriState.msoFalse;
        public Table Table { get; internal set; }
        public TextFrame TextFrame { get; } = new TextFrame();

        /// <summary>
        /// Replace is ignored, so the shape always becomes the whole selection, unlike PowerPoint,
        /// where msoFalse adds it to the current one.
        /// </summary>
        public void Select(MsoTriState Replace) => application.ActiveWindow.Selection.Select(slide, this);

        /// <summary>Scales from the top-left corner relative to the current size (the original size is not kept).</summary>
        public void ScaleWidth(float Factor, MsoTriState RelativeToOriginalSize, MsoScaleFrom fScale)
        {
            Width *= Factor;
            if (LockAspectRatio != MsoTriState.msoFalse) Height *= Factor;
        }

        public void ScaleHeight(float Factor, MsoTriState RelativeToOriginalSize, MsoScaleFrom fScale)
        {
            Height *= Factor;
            if (LockAspectRatio != MsoTriState.msoFalse) Width *= Factor;
        }
    }

    public class TextFrame
    {
        public TextRange TextRange { get; } = new TextRange();
    }

    public class TextRange
    {
        public string Text { get; set; } = "";
        public ParagraphFormat ParagraphFormat { get; } = new ParagraphFormat();

        public void InsertBefore(string NewText) => Text = NewText + Text;
    }

    public class ParagraphFormat
    {
        public PpParagraphAlignment Alignment { get; set; }
    }

    public class Table
    {
        internal Table(Rows rows) { Rows = rows; }
        public Rows Rows { get; }
    }

    public class Rows
    {
        private readonly List<Row> rows;
        internal Rows(List<Row> rows) { this.rows = rows; }

        public int Count => rows.Count;
        public Row this[int index] => rows[index - 1];
    }

    public class Row
    {
        internal Row(Cells cells) { Cells = cells; }
        public Cells Cells { get; }
    }

    public class Cells
    {
        private readonly List<Cell> cells;
        internal Cells(List<Cell> cells) { this.cells = cells; }

        public int Count => cells.Count;
        public Cell this[int index] => cells[index - 1];
    }

    public class Cell
    {
        internal Cell(Shape shape) { Shape = shape; }
        public Shape Shape { get; }
    }
}
