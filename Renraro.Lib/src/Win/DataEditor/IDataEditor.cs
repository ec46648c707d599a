/*
 * Editor bound to a DataSource, with a BoundRow, updating and updated events, and a bool-returning
 * commit or a cancel of the current edit.
 */
using System.Windows.Forms;

namespace Renraro.Win.DataEditor
{
    public interface IDataEditor
    {
        object DataSource { get; set; }
        BoundRow BRow { get; }

        event DataSourceUpdatingEventHandler DataSourceUpdating;
        event DataSourceUpdatedEventHandler DataSourceUpdated;

        bool EndCurrentEdit();

        void CancelCurrentEdit();
    }
}
