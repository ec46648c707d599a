using System.ComponentModel;
using JetBrains.Annotations;

namespace Renraro.Data
{
    /// <summary>
    /// Pre-configured data source driver/provider options
    /// </summary>
    [PublicAPI]
    public enum DbProvider
    {
        /// <summary>
        /// Default SQL Server driver <see cref="DbProviderNames.SqlClient">'System.Data.SqlClient'</see>
        /// </summary>
        [Description(DbProviderNames.SqlClient)]
        SqlClient = 0,

        /// <summary>
        /// OleDb provider <see cref="DbProviderNames.OleDb">'System.Data.OleDb'</see>
        /// </summary>
        [Description(DbProviderNames.OleDb)]
        OleDb = 1,

        /// <summary>
        /// Only applicable if you have defined the respective driver for your operating system. This option is only recommended for system databases supporting native ODBC connections.
        /// </summary>
        [Description(DbProviderNames.Odbc)]
        Odbc = 2,
		
        /// <summary>
        /// Oracle client <see cref="DbProviderNames.OracleClient">'System.Data.OracleClient'</see>
        /// </summary>
        [Description(DbProviderNames.OracleClient)]
        OracleClient = 3,

        /// <summary>
        /// SqlCe client <see cref="DbProviderNames.SqlCeClient">'Microsoft.SqlServerCe.Client'</see>
        /// </summary>
        [Description(DbProviderNames.SqlCeClient)]
        SqlCeClient = 4,
    }
}
