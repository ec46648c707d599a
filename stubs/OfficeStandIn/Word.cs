// Stand-in for the Word host (Microsoft.Office.Interop.Word), for running the add-in here: a plain in-memory document
// that records the text (string), pictures (InlineShape) and tables (Table) inserted into it, in document order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
    public enum WdUnits { wdCharacter = 1 }

    public enum WdParagraphAlignment { wdAlignParagraphRight = 2 }

    public class Application : _Application
    {
        public Application()
        {
            ActiveDocument = new Document(this);
            Selection = new Selection(ActiveDocument.Body);
        }

        public string Name => "Microsoft Word";
        public Document ActiveDocument { get; }
        public Selection Selection { get; }
    }

    /// <summary>A run of content (the body or a table cell) with its paragraph format.</summary>
    internal class Story
    {
        public Story(Application application) { Application = application; }
        public Application Application { get; }
        public List<object> Items { get; } = new List<object>();
        public ParagraphFormat ParagraphFormat { get; } = new ParagraphFormat();
    }

    public class Document
    {
        private readonly List<Table> tables = new List<Table>();

        internal Document(Application application)
        {
            Application = application;
            Body = new Story(application);
            Tables = new DocumentTables(this);
        }

        internal Story Body { get; }
        public Application Application { get; }
        public Tables Tables { get; }
        /// <summary>What landed in the body, in order.</summary>
        public IReadOnlyList<object> Content => Body.Items;

        private class DocumentTables : Tables
        {
            private readonly Document document;
            public DocumentTables(Document document) { this.document = document; }

            public Table AddOld(Range Range, int NumRows, int NumColumns)
            {
                var table = new Table(document.Application, NumRows, NumColumns);
                Range.Story.Items.Insert(Range.Start, table);
                document.Application.Selection.MovePast(Range.Story, Range.Start);
                document.tables.Add(table);
                return table;
            }

            public IEnumerator GetEnumerator() => document.tables.GetEnumerator();
        }
    }

    public class ParagraphFormat
    {
        public WdParagraphAlignment Alignment { get; set; }
    }

    /// <summary>The caret or selected span in a story; InsertBefore leaves the new text selected, MoveRight collapses past it.</summary>
    public class Selection
    {
        private Story story;
        private int start, end;

        internal Selection(Story story) { Set(story, 0, 0); }

        internal void Set(Story story, int start, int end)
        {
            this.story = story;
            this.start = start;
            this.end = end;
        }

        /// <summary>A caret where a table was put stays after the table, so the next insert follows it.</summary>
        internal void MovePast(Story story, int at)
        {
            if (this.story == story && start == at && end == at) start = end = at + 1;
        }

        public Range Range => new Range(story, start, end);
        public ParagraphFormat ParagraphFormat => story.ParagraphFormat;

        public void InsertBefore(string Text)
        {
            story.Items.Insert(start, Text);
            end++;
        }

        public int MoveRight(ref object Unit, ref object Count, object Extend)
        {
            int count = Convert.ToInt32(Count), moved = 0;
            if (start < end) { start = end; count--; moved++; }
            int to = Math.Min(start + Math.Max(count, 0), story.Items.Count);
            moved += to - start;
            start = end = to;
            return moved;
        }
    }

    public class Range
    {
        private readonly int? end;

        /// <summary>A null end spans to the end of the story (a cell's whole range).</summary>
        internal Range(Story story, int start, int? end)
        {
            Story = story;
            Start = start;
            this.end = end;
        }

        internal Story Story { get; }
        internal int Start { get; }
        internal int End => end ?? Story.Items.Count;
        public InlineShapes InlineShapes => new InlineShapes(this);
        public string Text => string.Concat(Story.Items.Skip(Start).Take(End - Start).OfType<string>());

        public void InsertAfter(string Text) => Story.Items.Insert(End, Text);

        public void Select() => Story.Application.Selection.Set(Story, Start, End);
    }

    public class InlineShapes
    {
        private readonly Range range;
        internal InlineShapes(Range range) { this.range = range; }

        public int Count => range.Story.Items.Skip(range.Start).Take(range.End - range.Start).OfType<InlineShape>().Count();

        /// <summary>Reads the picture now (the file may be temporary) and places it at the range's start.</summary>
        public InlineShape AddPicture(string FileName, object LinkToFile, ref object SaveWithDocument, object Range)
        {
            Size size;
            using (var stream = new MemoryStream(File.ReadAllBytes(FileName)))
            using (var image = Image.FromStream(stream))
                size = image.Size;
            var shape = new InlineShape { Size = size };
            range.Story.Items.Insert(range.Start, shape);
            return shape;
        }
    }

    public class InlineShape
    {
        /// <summary>Pixel size of the inserted picture.</summary>
        public Size Size { get; internal set; }
        public float ScaleHeight { get; set; } = 100;
        public float ScaleWidth { get; set; } = 100;
    }

    public class Table
    {
        internal Table(Application application, int rows, int columns)
        {
            Rows = new Rows(Enumerable.Range(0, rows).Select(r => new Row(application, columns)).ToList());
            // The 432 pt text width is shared equally by the columns.
            Columns = new Columns { Width = 432f / columns };
        }

        public Rows Rows { get; }
        public Columns Columns { get; }
    }

    public class Rows
    {
        private readonly List<Row> rows;
        internal Rows(List<Row> rows) { this.rows = rows; }

        public int Count => rows.Count;
        /// <summary>Rows grow with their content: Word reports wdUndefined (9999999).</summary>
        public float Height { get; set; } = 9999999f;
        public Row this[int Index] => rows[Index - 1];
    }

    public class Columns
    {
        public float Width { get; set; }
    }

    public class Row
    {
        internal Row(Application application, int columns)
        {
            Cells = new Cells(Enumerable.Range(0, columns).Select(c => new Cell(application)).ToList());
        }

        public Cells Cells { get; }
    }

    public class Cells
    {
        private readonly List<Cell> cells;
        internal Cells(List<Cell> cells) { this.cells = cells; }

        public int Count => cells.Count;
        public Cell this[int Index] => cells[Index - 1];
    }

    public class Cell
    {
        private readonly Story story;
        internal Cell(Application application) { story = new Story(application); }

        public Range Range => new Range(story, 0, null);
    }
}
