using JetBrains.Annotations;

namespace Renraro.Data
{
    /// <summary>
    /// Available providers for the data source
    /// </summary>
    [PublicAPI]
    public static class DbProviderNames
    {
        /// <summary>'System.Data.Odbc'</summary>
        public const string Odbc = "System.Data.Odbc";

        /// <summary>'System.Data.OleDb'</summary>
        public const string OleDb = "System.Data.OleDb";

        /// <summary>'System.Data.SqlClient'</summary>
        public const string SqlClient = "System.Data.SqlClient";

        /// <summary>'System.Data.OracleClient'</summary>
        public const string OracleClient = "System.Data.OracleClient";

        /// <summary>'Microsoft.SqlServerCe.Client'</summary>
        public const string SqlCeClient = "Microsoft.SqlServerCe.Client";
    }
}
