namespace Renraro.Data {

    /// <summary>
    /// Specifies the SQL Server database compatibility levels that determine which Transact-SQL and T-SQL features are
    /// available.
    /// </summary>
    /// <remarks>The compatibility level of a SQL Server database affects the behavior of queries and the set
    /// of supported features. Use this enumeration to set or check the compatibility level for backward compatibility
    /// with legacy applications or to enable new SQL Server features. Each value corresponds to a specific SQL Server
    /// version, such as 100 for SQL Server 2008. Certain functionality may be limited or unavailable at lower
    /// compatibility levels.</remarks>
    public enum SqlServerCompatibilityLevel {
        /// <summary>
        /// SQL Server 2022 (16.x)
        /// </summary>
        Sql2022 = 160,
        /// <summary>
        /// SQL Server 2019 (15.x)
        /// </summary>
        Sql2019 = 150,
        /// <summary>
        /// SQL Server 2017 (14.x)
        /// </summary>
        Sql2017 = 140,
        /// <summary>
        /// SQL Server 2016 (13.x)
        /// </summary>
        Sql2016 = 130,
        /// <summary>
        /// SQL Server 2014 (12.x)
        /// </summary>
        Sql2014 = 120,
        /// <summary>
        /// SQL Server 2012 (11.x)
        /// </summary>
        Sql2012 = 110,
        /// <summary>
        /// SQL Server 2008 (10.x)
        /// </summary>
        Sql2008 = 100,
        /// <summary>
        /// SQL Server 2005 (9.x)
        /// </summary>
        Sql2005 = 90,
        /// <summary>
        /// SQL Server 2000 (8.x)
        /// </summary>
        Sql2000 = 80,

        /// <summary>
        /// Unknown or unsupported compatibility level
        /// </summary>
        Unknown = 0
    }
}
