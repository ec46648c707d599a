/*
 * Upgrades to 5.8.2 by running two embedded SQL scripts from the Version5_8_2 resources in order;
 * dbProps is not used.
 */
using Renraro.Data;

namespace Lorviro.DBInstaller
{
    public class DBScriptsVersion5_8_2
    {
        private const string SQLPATH = "DBInstaller.Version5_8_2.";

        public static void ExecuteScripts(DbUtils dbu, DatabaseProperties dbProps)
        {
            dbu.ExecuteNonQueryRessource(SQLPATH + "ItemsUpdateTr.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "IX_Items_ParentID_BaseType.sql");
        }
    }
}
