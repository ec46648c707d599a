/*
 * Search bar that drives an IFindNext object. Typed text becomes its SearchValue, the up and down
 * buttons and F3 step through matches, and the close button clears the text and raises Close.
 * Every PropertyChanged from the bound object redraws the position indicator and the button
 * states. BindBL should come before the control loads so OnLoad can push the initial text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Renraro;

namespace Renraro.Win {
  public partial class FindNext : UserControl {
    IFindNext iFindNext;

    public FindNext() {
      InitializeComponent();
      iFindNext = null;
    }

    protected override void OnLoad(EventArgs e) {
      base.OnLoad(e);
      if (iFindNext != null) {
        iFindNext.SearchValue = teSearchValue.Text;
        updateUI();
      }
    }

    /// <summary>
    /// Rebinding unsubscribes from the previous object first, so only the current one triggers
    /// redraws.
    /// </summary>
    public void BindBL(IFindNext iFindNext) {
      if (this.iFindNext != null) {
        this.iFindNext.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(iFindNext_PropertyChanged);
      }
      this.iFindNext = iFindNext;
      this.iFindNext.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(iFindNext_PropertyChanged);
    }

    void iFindNext_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
      updateUI();
    }

    /// <summary>
    /// Runs only from OnLoad, which checks for a bound object, and from the PropertyChanged
    /// handler, which exists only after BindBL.
    /// </summary>
    private void updateUI() {
      posAndMaxIndicator.Text = iFindNext.CurrentIndex.ToString() + " of " + iFindNext.MatchingCount.ToString();
      bool isBlank = string.IsNullOrEmpty((string)iFindNext.SearchValue);
      // Salmon marks a non-blank search with no matches. For example, count 0 with "abc" gives
      // Salmon, while count 0 with an empty value stays White.
      posAndMaxIndicator.BackColor = (iFindNext.MatchingCount > 0 | isBlank) ?  Color.White : Color.Salmon;
      // Buttons 0 and 1 are Up and Down, in the order the designer adds them.
      beButtons.Properties.Buttons[0].Enabled = iFindNext.MatchingCount > 0;
      beButtons.Properties.Buttons[1].Enabled = iFindNext.MatchingCount > 0;
    }

    private void beButtons_ButtonPressed(object sender, ButtonPressedEventArgs e) {
      switch (e.Button.Kind) {
        // Clearing the text first pushes an empty SearchValue through EditValueChanged before
        // Close is raised.
        case DevExpress.XtraEditors.Controls.ButtonPredefines.Close: {
            if (teSearchValue != null)
              teSearchValue.Text = "";
            onClose();
            break;
          }
        case DevExpress.XtraEditors.Controls.ButtonPredefines.Up: {
            if (iFindNext != null)
              iFindNext.MovePrevious();
            break;
          }
        case DevExpress.XtraEditors.Controls.ButtonPredefines.Down: {
            if (iFindNext != null)
              iFindNext.MoveNext();
            break;
          }
      }
    }

    private void teSearchValue_EditValueChanged(object sender, EventArgs e) {
      if (iFindNext != null)
        iFindNext.SearchValue = teSearchValue?.EditValue;
    }

    public event EventHandler Close;
    private void onClose() {
      if (Close != null)
        Close(this, System.EventArgs.Empty);
    }

    private void teSearchValue_KeyUp(object sender, KeyEventArgs e) {
      if (e.KeyCode == Keys.F3) {
        if (iFindNext != null) {
          iFindNext.MoveNext();
          e.Handled = true;
        }
      }
    }
  }
}
