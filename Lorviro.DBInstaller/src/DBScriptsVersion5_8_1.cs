/*
 * Upgrades to 5.8.1 by running two embedded SQL scripts from the Version5_8_1 resources in order;
 * dbProps is not used.
 */
using Renraro.Data;

namespace Lorviro.DBInstaller
{
    public class DBScriptsVersion5_8_1
    {
        private const string SQLPATH = "DBInstaller.Version5_8_1.";

        public static void ExecuteScripts(DbUtils dbu, DatabaseProperties dbProps)
        {
            dbu.ExecuteNonQueryRessource(SQLPATH + "IX_Items_BaseType.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "SpecsChanged_EventHandlingTr.sql");
        }
    }
}
