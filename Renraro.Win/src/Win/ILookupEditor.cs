/*
 * Contract for an editor that pairs with a lookup form, holds a value and item, and runs a lookup.
 */
using System;
using System.Windows.Forms;

namespace Renraro.Win
{
    public interface ILookupEditor
    {
        ILookupForm LookupForm { get; set; }
        object EditValue { get; set; }
        object EditItem { get; set; }
        event EventHandler EditValueChanged;
        DialogResult DoLookup();
    }
}
