// Stand-in for the commercial control library (not served), written for running this project here.
// The tab control on a plain WinForms TabControl.
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    /// <summary>Tab pages and the index of the selected one (-1 while there is none).</summary>
    public class XtraTabControl : TabControl
    {
        public int SelectedTabPageIndex { get { return SelectedIndex; } set { SelectedIndex = value; } }
    }
}
