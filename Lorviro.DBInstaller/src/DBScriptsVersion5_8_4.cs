/*
 * Upgrades to 5.8.4 by running two embedded SQL scripts in order on the caller's connection;
 * dbProps is not used.
 */
namespace Lorviro.DBInstaller
{
    public class DBScriptsVersion5_8_4
    {
        private const string SQLPATH = "DBInstaller.Version5_8_4.";

        public static void ExecuteScripts(DbUtils dbu, DatabaseProperties dbProps)
        {
            dbu.ExecuteNonQueryRessource(SQLPATH + "IX_Items_PermitID_NotZero.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "IX_Binaries_Bytes_IsNull.sql");
        }
    }
}
