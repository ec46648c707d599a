using System.Data;
using JetBrains.Annotations;

namespace Renraro.Data
{
    /// <summary>
    /// Method responsible for handling the data-table update.
    /// </summary>
    [PublicAPI]
    public delegate int DataTableUpdateMethod(DataTable dataTable);
}
