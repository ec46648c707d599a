// Stand-in for the Office host's task pane service (VSTO Microsoft.Office.Tools), for running the add-in here: panes are
// panels with a title bar, docked inside a host window's control.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Microsoft.Office.Tools
{
    public class TaskPaneHost : CustomTaskPaneCollection
    {
        private readonly Control host;
        private readonly List<CustomTaskPane> panes = new List<CustomTaskPane>();

        public TaskPaneHost(Control host) { this.host = host; }

        public CustomTaskPane Add(UserControl control, string title)
        {
            var pane = new TaskPane(control, title);
            host.Controls.Add(pane.Frame);
            panes.Add(pane);
            return pane;
        }

        public IEnumerator<CustomTaskPane> GetEnumerator() => panes.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void Dispose()
        {
            foreach (var pane in panes.ToArray()) pane.Dispose();
            panes.Clear();
        }

        /// <summary>Like the host's panes, a new one is docked right, as wide as its control, and hidden until made visible.</summary>
        private class TaskPane : CustomTaskPane
        {
            public TaskPane(UserControl control, string title)
            {
                Control = control;
                Frame = new Panel { Dock = DockStyle.Right, Visible = false, Width = control.Width };
                control.Dock = DockStyle.Fill;
                Frame.Controls.Add(control);
                Frame.Controls.Add(new Label { Text = title, Dock = DockStyle.Top });
            }

            public Panel Frame { get; }
            public UserControl Control { get; }

            public Core.MsoCTPDockPosition DockPosition
            {
                get => Core.MsoCTPDockPosition.msoCTPDockPositionRight;
                set => Frame.Dock = DockStyle.Right;
            }

            public int Width { get => Frame.Width; set => Frame.Width = value; }
            public bool Visible { get => Frame.Visible; set => Frame.Visible = value; }

            public void Dispose()
            {
                Frame.Parent?.Controls.Remove(Frame);
                Frame.Dispose();
            }
        }
    }
}
