/*
 * Contract for an editor tied to a data source position. It can be bound through a BindingContext
 * and shown, and it reports data source updates.
 */
using System.Windows.Forms;

namespace Renraro.Win
{
    public interface IItemEditor
    {
        object DataSource { get; set; }
        int DataSourcePosition { get; set; }

        event DataSourceUpdateEventHandler DataSourceUpdate;

        object ListEditor { set; }
        void BindTo(object dataSource, BindingContext bindingContext);
        void ShowEditor();
    }

}
