#nullable disable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Renraro.Win;

internal static class DialogOwnerResolver
{
    public static Form FindOwner()
    {
        // Copies the open forms into a list first, so the search runs over a fixed snapshot.
        Form owner = FindOwner(Application.OpenForms.Cast<Form>().ToList(), IsUsableOwner);
        return owner;
    }

    /// <summary>
    /// Scans from the end backwards, so the most recently opened usable form wins; returns null for
    /// an empty list or when no form passes the predicate.
    /// </summary>
    internal static T FindOwner<T>(IList<T> openForms, Func<T, bool> isUsableOwner) where T : class
    {
        for (int i = openForms.Count - 1; i >= 0; i--)
        {
            if (isUsableOwner(openForms[i]))
            {
                return openForms[i];
            }
        }

        return default;
    }

    internal static bool IsUsableOwner(Form form)
    {
        // A form qualifies only if it is not a PInfoForm, not disposed, has a handle created on
        // the calling thread, and is visible, not minimized and has a border.
        bool isUsable = form is not null &&
               form is not PInfoForm &&
               !form.IsDisposed &&
               form.IsHandleCreated &&
               !form.InvokeRequired &&
               form.Visible &&
               form.WindowState != FormWindowState.Minimized &&
               form.FormBorderStyle != FormBorderStyle.None;
        return isUsable;
    }
}
