/*
 * Declares the handler signature for data source update notifications.
 */
using Renraro;
using System.Windows.Forms;


namespace Renraro.Win
{
    public delegate void DataSourceUpdateEventHandler(object sender, DataSourceUpdateEventArgs ea);


}
