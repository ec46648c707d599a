using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Renraro.Win {
  // This class overrides the default behaviour of the TextBox, which doesn't work well
  //together with scrollBars outside the control (in a UserControl for instance).
  public class ExtendedTextBox : TextBox, IExtendedControl {
    private bool mousedOver;
    CustomScrollOption customScrollOption;

    [DllImport("user32.dll")]
    private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

    public CustomScrollOption CustomScrollOption {
      get {
        return customScrollOption;
      }
      set {
        if (value == CustomScrollOption.Disabled)
          disableEvents();
        else
          enableEvents();
        customScrollOption = value;
      }
    }
    public ExtendedTextBox() {
      enableEvents();
    }

    private void disableEvents() {
      MouseEnter -= new EventHandler(mouseEnter);
      MouseLeave -= new EventHandler(mouseLeave);
    }

    /// <summary>
    /// Removing before adding keeps a single subscription when this runs more than once.
    /// </summary>
    private void enableEvents() {
      MouseEnter -= new EventHandler(mouseEnter);
      MouseEnter += new EventHandler(mouseEnter);
      MouseLeave -= new EventHandler(mouseLeave);
      MouseLeave += new EventHandler(mouseLeave);
    }

    private void mouseEnter(object sender, EventArgs e) {
      mousedOver = true;
    }

    private void mouseLeave(object sender, EventArgs e) {
      mousedOver = false;
    }

    /// <summary>
    /// The wheel message is sent to the parent's handle instead of going through this
    /// text box's base WndProc.
    /// </summary>
    protected override void WndProc(ref Message m) {
      if (CustomScrollOption != CustomScrollOption.Disabled) {
        switch ((uint)m.Msg) {
          case Win32.WM_MOUSEWHEEL:
          case Win32.WM_MOUSEHWHEEL:
            if (ShouldParseScrollToParent()) {
              m.Result = SendMessage(this.Parent.Handle, m.Msg, m.WParam, m.LParam);
              return;
            }
            break;
        }
      }
      base.WndProc(ref m);
    }
    /// <summary>
    /// Same rule as the tree list: unfocused or not under the pointer, or AlwaysPassToParent, and
    /// only with a parent.
    /// </summary>
    public bool ShouldParseScrollToParent() {
      return ((!this.Focused || !mousedOver) || this.CustomScrollOption == CustomScrollOption.AlwaysPassToParent) && this.Parent != null;
    }
  }
}
