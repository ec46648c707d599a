using Microsoft.Office.Tools;

namespace Renraro.AddIn.Office
{
    /// <summary>
    /// The add-in's start in the Office host: on startup the search panel is put into a custom task pane docked on the
    /// right and shown. Visible shows or hides the pane afterwards (what a ribbon toggle uses).
    /// </summary>
    public class ThisAddIn : IRenraroPanelVisibility
    {
        private CustomTaskPane taskPane;

        public ThisAddIn(object application, CustomTaskPaneCollection customTaskPanes)
        {
            Application = application;
            CustomTaskPanes = customTaskPanes;
        }

        public object Application { get; }

        public CustomTaskPaneCollection CustomTaskPanes { get; }

        public void ThisAddIn_Startup(object sender, System.EventArgs e)
        {
            var panel = new SearchPanel.SearchPanelBL().CreateControl();
            panel.OfficeApplication = Application;
            taskPane = CustomTaskPanes.Add(panel, "Renraro");
            taskPane.DockPosition = Microsoft.Office.Core.MsoCTPDockPosition.msoCTPDockPositionRight;
            taskPane.Visible = true;
        }

        public bool Visible
        {
            get => taskPane.Visible;
            set => taskPane.Visible = value;
        }
    }
}
