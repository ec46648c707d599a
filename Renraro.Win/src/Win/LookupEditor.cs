/*
 * Holds a lookup's chosen value and links to a lookup form in both directions. Setting either
 * side's reference sets the other's, and the equality checks end the exchange after one round.
 * DoLookup shows the form modally, and while it is open, setting EditValue closes it and turns the
 * result into OK.
 */
using System;
using System.Windows.Forms;

namespace Renraro.Win {
  public class LookupEditor : ILookupEditor {
    DialogResult synchroniousDialogResult = DialogResult.Cancel;
    object editValue;
    object editItem;
    ILookupForm lookupForm;
    bool synchroniousLookup = false;
    
    public LookupEditor() {
    }

    /// <summary>
    /// DoLookup reads the field directly, so a form must be set, here or through LookupForm, before
    /// it is called.
    /// </summary>
    public LookupEditor(Control lookupControl) {
      ContainerLookupForm containerLookupForm = new ContainerLookupForm();
      containerLookupForm.SetControl(lookupControl);
      LookupForm = containerLookupForm;
    }

    public event EventHandler EditValueChanged;
    private void onEditValueChanged() {
      if (synchroniousLookup) {
        lookupForm.CloseLookup();
        synchroniousDialogResult = DialogResult.OK;
      }
      if (EditValueChanged != null) {
        EditValueChanged(this, System.EventArgs.Empty);
      }
    }

    #region ILookupEditor Members

    public object EditValue {
      get {
        return editValue;
      }
      set {
        editValue = value;
        onEditValueChanged();
      }
    }

    public object EditItem {
      get {
        return editItem;
      }
      set {
        if (editItem == value) {
          return;
        }
        editItem = value;
      }
    }

    public ILookupForm LookupForm {
      get {
        if (lookupForm == null) {
          LookupForm = new ContainerLookupForm();
        }
        return lookupForm;
      }
      set {
        if (lookupForm == value) {
          return;
        }
        lookupForm = value;
        lookupForm.LookupEditor = this;
      }
    }

    /// <summary>
    /// For example, picking a value sets EditValue, CloseLookup sets DialogResult to OK, ShowDialog
    /// returns and OK comes back. Closing without a pick returns Cancel. The finally block resets
    /// both fields for the next call.
    /// </summary>
    public DialogResult DoLookup() {
      try {
        synchroniousLookup = true;
        lookupForm.OpenLookupDialog();
        return synchroniousDialogResult;
      }
      finally {
        synchroniousLookup = false;
        synchroniousDialogResult = DialogResult.Cancel;
      }
    }
    #endregion
  }
}
