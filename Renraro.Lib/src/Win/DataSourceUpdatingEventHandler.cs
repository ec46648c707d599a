/*
 * Event delegate for a data source update in progress; its args carry no data.
 */
namespace Renraro.Win
{
    public delegate void DataSourceUpdatingEventHandler(object sender, DataSourceUpdatingEventArgs e);

    public class DataSourceUpdatingEventArgs : System.EventArgs
    {
    }
}
