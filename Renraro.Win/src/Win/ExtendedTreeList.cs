/*
 * DevExpress tree list that can hand mouse-wheel messages to its parent control so an outer
 * scrolling container moves instead. MouseEnter and MouseLeave handlers track whether the pointer
 * is over the list. For each message, WndProc checks that flag, focus and CustomScrollOption to
 * decide whether a wheel message goes to the parent's handle or to the tree list.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using DevExpress.XtraTreeList;

namespace Renraro.Win {
	// This class overrides the default behaviour of the DevExpress TreeList, which doesn't work well
  //together with scrollBars outside the control (in a UserControl for instance).
	public class ExtendedTreeList : TreeList, IExtendedControl {
    /// <summary>
    /// True between MouseEnter and MouseLeave; read only by ShouldParseScrollToParent.
    /// </summary>
    private bool mousedOver;
    CustomScrollOption customScrollOption;

    [DllImport("USER32.DLL")]
    private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wp, IntPtr lp);

    /// <summary>
    /// Disabled unhooks the mouse tracking, and WndProc then passes every message to the tree list
    /// unchanged.
    /// </summary>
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
    public ExtendedTreeList() {
      enableEvents();
			OptionsBehavior.SmartMouseHover = false;
			OptionsMenu.ShowExpandCollapseItems = false;
    }

    private void disableEvents() {
      MouseEnter -= new EventHandler(mouseEnter);
      MouseLeave -= new EventHandler(mouseLeave);
    }

    /// <summary>
    /// Removing before adding keeps one subscription per event, so setting a non-Disabled option
    /// repeatedly never doubles the handlers.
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

    protected override void WndProc(ref Message m) {
      if (CustomScrollOption == CustomScrollOption.Disabled) {
        base.WndProc(ref m);
        return;
      }
      switch ((uint)m.Msg) {
        case Win32.WM_MOUSEWHEEL:
        case Win32.WM_MOUSEHWHEEL:
          if (ShouldParseScrollToParent()) {
            // The message is not given to the base WndProc, so the tree list itself does not
            // scroll.
            SendMessage(Parent.Handle, m.Msg, m.WParam, m.LParam);
            return;
          }
          else {
            base.WndProc(ref m);
            return;
          }
      }
      base.WndProc( ref m );
    }
    /// <summary>
    /// Forwards when the list lacks focus or the pointer is outside it, or always under
    /// AlwaysPassToParent, but never without a parent. For example, focused and hovered under any
    /// other option keeps the wheel.
    /// </summary>
    public bool ShouldParseScrollToParent() {
      return ((!this.Focused || !mousedOver) || this.CustomScrollOption == CustomScrollOption.AlwaysPassToParent) && this.Parent != null;
    }
  }
}
