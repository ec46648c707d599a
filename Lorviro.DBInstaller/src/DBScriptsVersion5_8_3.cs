/*
 * Upgrades to 5.8.3 by running two embedded SQL scripts in order on the caller's connection;
 * dbProps is not used.
 */
namespace Lorviro.DBInstaller
{
    public class DBScriptsVersion5_8_3
    {
        private const string SQLPATH = "DBInstaller.Version5_8_3.";

        public static void ExecuteScripts(DbUtils dbu, DatabaseProperties dbProps)
        {
            dbu.ExecuteNonQueryRessource(SQLPATH + "ItemsUpdateParentIDIXTr.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "SupplierItemsUpdateParentIDIXTr.sql");
        }
    }
}
