/*
 * Event delegate for a finished data source update; its args carry no data.
 */
namespace Renraro.Win
{
    public delegate void DataSourceUpdatedEventHandler(object sender, DataSourceUpdatedEventArgs e);

    public class DataSourceUpdatedEventArgs : System.EventArgs
    {
    }
}
