/*
 * Runs the two 5.4.1 SQL resources, one after the other, on the caller's DbUtils, with no checks
 * or parameters.
 */
using Renraro.Data;

namespace Lorviro.DBInstaller
{
    public class DBScriptsVersion5_4_1
    {
        private const string SQLPATH = "DBInstallerFrom5_2.Version5_4_1.";

        public static void ExecuteScripts(DbUtils dbu)
        {
            dbu.ExecuteNonQueryRessource(SQLPATH + "SpecsChanged_EventHandlingTr.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "Indexes.sql");
        }
    }
}
