// Example: a window standing in for Word, Excel or PowerPoint that starts the Office add-in (its task pane docks on the
// right) and shows, on the left, what the add-in inserted into the document, sheet or slide.
// Usage: OfficeHost.exe [--service http://127.0.0.1:8091/GetData.asmx] [--app word|excel|powerpoint]
//        (--service stores it as the chosen connection; in Excel a click on a cell makes it the active cell)
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Tools;
using Renraro.AddIn.Office;
using Renraro.AddIn.Office.SearchPanel;
using Renraro.Formatters;
using Excel = Microsoft.Office.Interop.Excel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace OfficeHost
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            // A --service followed by a value stores, via RegHlp.Set under "SearchPanelSettings",
            // the XML of settings whose history holds one connection with that URL and whose
            // choice names it. A --service given last is ignored.
            int i = Array.IndexOf(args, "--service");
            if (i >= 0 && i + 1 < args.Length)
            {
                var settings = new SearchPanelSettings { WebServiceChoice = "Stand-in" };
                settings.ConnectionHistory.Add(new WebServiceConnection { Name = "Stand-in", Url = args[i + 1] });
                RegHlp.Set("SearchPanelSettings", Serializer.SerializeToXml(settings));
            }
            int a = Array.IndexOf(args, "--app");
            // A missing or unknown --app value means Word, and the tests below are case-sensitive,
            // so "--app Excel" also starts Word.
            string app = a >= 0 && a + 1 < args.Length ? args[a + 1] : "word";

            var form = new Form { Text = $"Office host ({app} stand-in)", Width = 1200, Height = 900 };
            var document = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill };
            object application;
            Action show;
            if (app == "excel")
            {
                var excel = new Excel.Application();
                application = excel;
                show = showSheet(form, excel);
            }
            else if (app == "powerpoint")
            {
                var powerPoint = new PowerPoint.Application();
                application = powerPoint;
                // Lists only slide 1 of the active presentation, one line per shape, through the
                // Shape overload of describe. That overload drops the first three letters of the
                // MsoShapeType name, so msoTextBox reads "textbox".
                show = () => document.Text = string.Join(Environment.NewLine, powerPoint.ActivePresentation.Slides[1].Shapes.Cast<PowerPoint.Shape>().Select(describe));
            }
            else
            {
                var word = new Microsoft.Office.Interop.Word.Application();
                application = word;
                show = () => document.Text = string.Join(Environment.NewLine, word.ActiveDocument.Content.Select(describe));
            }
            // Excel's grid is added inside showSheet, so the read-only text box goes on the form
            // only for Word and PowerPoint.
            if (app != "excel") form.Controls.Add(document);

            // The add-in gets the application and a host wrapping this form for its task pane;
            // Startup is then called by hand, with the add-in itself as sender.
            var addIn = new ThisAddIn(application, new TaskPaneHost(form));
            addIn.ThisAddIn_Startup(addIn, EventArgs.Empty);

            // A WinForms timer ticks on the UI thread, so every 500 ms show rebuilds the left view
            // from the live document.
            var timer = new Timer { Interval = 500, Enabled = true };
            timer.Tick += (s, e) => show();
            System.Windows.Forms.Application.Run(form);
        }

        private static string describe(object item)
        {
            if (item is InlineShape picture) return $"[picture {picture.Size.Width}x{picture.Size.Height}]";
            if (!(item is Table table)) return (string)item;
            // Each cell gives its text followed by one "[picture]" per inline shape, so a cell
            // holding "ab" and two pictures reads "ab[picture][picture]". Rows and cells are
            // counted from 1, as Word numbers them.
            return rows(table.Rows.Count, r => Enumerable.Range(1, table.Rows[r].Cells.Count).Select(c =>
                table.Rows[r].Cells[c].Range.Text + string.Concat(Enumerable.Repeat("[picture]", table.Rows[r].Cells[c].Range.InlineShapes.Count))));
        }

        /// <summary>
        /// For count 2, with row 1 giving "a","b" and row 2 giving "c", the result is "| a | b |"
        /// then "| c |" on separate lines.
        /// </summary>
        private static string rows(int count, Func<int, IEnumerable<string>> cells) =>
            string.Join(Environment.NewLine, Enumerable.Range(1, count).Select(r => "| " + string.Join(" | ", cells(r)) + " |"));

        /// <summary>A slide's shape: its kind, bounds (points) and text, then a table's rows.</summary>
        private static string describe(PowerPoint.Shape shape) =>
            $"[{shape.Type.ToString().Substring(3).ToLower()} at {shape.Left:0},{shape.Top:0} size {shape.Width:0}x{shape.Height:0}] {shape.TextFrame.TextRange.Text}" +
            (shape.Table == null ? "" : Environment.NewLine + rows(shape.Table.Rows.Count, r => Enumerable.Range(1, shape.Table.Rows[r].Cells.Count)
                .Select(c => shape.Table.Rows[r].Cells[c].Shape.TextFrame.TextRange.Text)));

        /// <summary>The sheet's first 50 rows and columns A to Z as a grid: each cell's value and the pictures whose top-left cell it is.</summary>
        private static Action showSheet(Form form, Excel.Application excel)
        {
            // The active sheet is taken once, so the grid keeps showing, and clicking into, the
            // sheet that was active at startup.
            var sheet = (Excel.Worksheet)excel.ActiveSheet;
            var grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, ColumnCount = 26, RowCount = 50 };
            for (int c = 0; c < 26; c++) grid.Columns[c].HeaderText = ((char)('A' + c)).ToString();
            for (int r = 0; r < 50; r++) grid.Rows[r].HeaderCell.Value = (r + 1).ToString();
            grid.CellClick += (s, e) =>
            {
                // Header clicks report index -1 and are skipped. The grid counts from 0 and Cells
                // from 1, so a click on grid row 0, column 2 picks C1.
                if (e.RowIndex >= 0 && e.ColumnIndex >= 0) excel.ActiveWindow.ActiveCell = (Excel.Range)sheet.Cells[e.RowIndex + 1, e.ColumnIndex + 1];
            };
            form.Controls.Add(grid);
            return () =>
            {
                // Shapes are read once per tick and placed by their top-left cell only, so a
                // picture covering B2:D5 appears only in B2.
                var pictures = sheet.Shapes.Cast<Excel.Shape>().ToList();
                for (int r = 0; r < 50; r++)
                    for (int c = 0; c < 26; c++)
                    {
                        string text = ((Excel.Range)sheet.Cells[r + 1, c + 1]).Value2 + string.Concat(pictures
                            .Where(p => p.TopLeftCell.Row == r + 1 && p.TopLeftCell.Column == c + 1).Select(p => $"[picture {p.Width:0}x{p.Height:0}]"));
                        // Writing only changed cells keeps the 1300-cell grid (50 rows by 26
                        // columns) from refreshing on every tick.
                        if (!Equals(grid[c, r].Value, text)) grid[c, r].Value = text;
                    }
            };
        }
    }
}
