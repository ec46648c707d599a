/*
 * Declares a flag set of allowed row edits and an interface that exposes a DataTable, its
 * editability and an Update call.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace Renraro.Data
{
    [Flags()]
    public enum TableEditability
    {
        None = 0,
        CanInsert = 1,
        CanUpdate = 2,
        CanDelete = 4
    }

    public interface ITableAccessor
    {
        TableEditability Editability { get; }
        DataTable Table { get; set; }
        void Update();
    }
}
