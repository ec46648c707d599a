/*
 * Declares COM interop views of a task pane and of the collection that creates panes. Add hosts a
 * Windows Forms UserControl under a title and returns the pane. The caller can then read back the
 * hosted control and set the pane's docking, width and visibility.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using Office = Microsoft.Office.Core;

namespace Microsoft.Office.Tools
{
    [ComImport]
    [Guid("881B42FD-484D-4494-8500-779DE4E4AAC1")]
    public interface CustomTaskPane : IDisposable
    {
        UserControl Control { get; }
        /// <summary>
        /// Core resolves through the enclosing namespace to the Microsoft.Office.Core dock-position
        /// enumeration.
        /// </summary>
        Core.MsoCTPDockPosition DockPosition { get; set; }
        int Width { get; set; }

        bool Visible { get; set; }
    }

    [ComImport]
    [DefaultMember("Item")]
    [Guid("C3A84BF1-E95B-4D23-952D-59E35673958E")]
    public interface CustomTaskPaneCollection : IEnumerable<CustomTaskPane>, IEnumerable, IDisposable
    {
        CustomTaskPane Add(UserControl control, string title);
    }
}
