/*
 * Runs the five 5.4.2 SQL resources in a fixed order on the caller's DbUtils, starting with
 * Indexes.sql. There are no checks, and a failing script stops the ones after it.
 */
using Renraro.Data;

namespace Lorviro.DBInstaller
{
    public class DBScriptsVersion5_4_2
    {
        private const string SQLPATH = "DBInstallerFrom5_2.Version5_4_2.";

        public static void ExecuteScripts(DbUtils dbu)
        {
            dbu.ExecuteNonQueryRessource(SQLPATH + "Indexes.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "ItemsInsertTr.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "ItemsInsertTr_Bulk.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "ConfigsModifedTr.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "ConfigSpecsModifedTr.sql");
        }
    }
}
