// Example: a window standing in for Word that starts the Office add-in (its task pane docks on the right) and shows,
// on the left, what the add-in inserted into the document.
// Usage: OfficeHost.exe [--service http://127.0.0.1:8091/GetData.asmx]   (--service stores it as the chosen connection)
using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Tools;
using Renraro.AddIn.Office;
using Renraro.AddIn.Office.SearchPanel;
using Renraro.Formatters;

namespace OfficeHost
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            int i = Array.IndexOf(args, "--service");
            if (i >= 0 && i + 1 < args.Length)
            {
                var settings = new SearchPanelSettings { WebServiceChoice = "Stand-in" };
                settings.ConnectionHistory.Add(new WebServiceConnection { Name = "Stand-in", Url = args[i + 1] });
                RegHlp.Set("SearchPanelSettings", Serializer.SerializeToXml(settings));
            }

            var word = new Microsoft.Office.Interop.Word.Application();
            var form = new Form { Text = "Office host (Word stand-in)", Width = 1200, Height = 900 };
            var document = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill };
            form.Controls.Add(document);

            var addIn = new ThisAddIn(word, new TaskPaneHost(form));
            addIn.ThisAddIn_Startup(addIn, EventArgs.Empty);

            var timer = new Timer { Interval = 500, Enabled = true };
            timer.Tick += (s, e) => document.Text = string.Join(Environment.NewLine, word.ActiveDocument.Content.Select(describe));
            System.Windows.Forms.Application.Run(form);
        }

        private static string describe(object item)
        {
            if (item is InlineShape picture) return $"[picture {picture.Size.Width}x{picture.Size.Height}]";
            if (!(item is Table table)) return (string)item;
            return string.Join(Environment.NewLine, Enumerable.Range(1, table.Rows.Count).Select(r =>
                "| " + string.Join(" | ", Enumerable.Range(1, table.Rows[r].Cells.Count).Select(c =>
                    table.Rows[r].Cells[c].Range.Text + string.Concat(Enumerable.Repeat("[picture]", table.Rows[r].Cells[c].Range.InlineShapes.Count)))) + " |"));
        }
    }
}
