/*
 * Upgrades a database to 5.3. It first checks that any existing ActionTitle and ActionIgnore
 * features have the expected shape, and then runs embedded SQL resources in a fixed order on the
 * caller's DbUtils. A failed check throws before any 5.3 script has run.
 */
using Renraro.Data;

namespace Lorviro.DBInstaller
{
    public class DBScriptsVersion5_3
    {
        private const string SQLPATH = "DBInstallerFrom5_2.Version5_3.";

        public static void ExecuteScripts(DbUtils dbu)
        {
            // The guard runs first, so a conflicting feature stops the upgrade before
            // InstallActionsFeaturesTitleAndIgnore.sql or any later script changes the database.
            checkActionsFeaturesBeforeInstall(dbu);
            dbu.ExecuteNonQueryRessource(SQLPATH + "InstallActionsFeaturesTitleAndIgnore.sql");

            dbu.ExecuteNonQueryRessource(SQLPATH + "InstallNewActionCommands.sql");

            dbu.ExecuteNonQueryRessource(SQLPATH + "CleanupUserRolesAndAddGroupsInUserPermits.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "AddIsActiveToLanguages.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "UserAccessTokens.sql");

            dbu.ExecuteNonQueryRessource(SQLPATH + "ActionsSetCanOrderItems.sql");

            dbu.ExecuteNonQueryRessource(SQLPATH + "Indexes.sql");

            dbu.ExecuteNonQueryRessource(SQLPATH + "IndexeSpecsLog.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "SpecsChanged_EventHandlingTr.sql");

            dbu.ExecuteNonQueryRessource(SQLPATH + "FixTriggersRegardingSupplierItems.sql");
        }

        private static void checkActionsFeaturesBeforeInstall(DbUtils dbu)
        {
            var sqlBuilder = new SqlBuilder();
            sqlBuilder.AppendLine("DECLARE @actionsFolderId INT");
            sqlBuilder.AppendLine("SELECT @actionsFolderId = Id FROM Types WHERE Name = 'ActionsFolder'");
            sqlBuilder.AppendLine("SELECT Id FROM Types");
            sqlBuilder.AppendLine("WHERE Name = 'ActionTitle'");
            sqlBuilder.AppendLine("AND ( ParentID != @actionsFolderId OR DataType != 2 OR Inheritable != 0 OR SelectValues != 0 OR AllowHierarchy != 0 OR DoListSorting != 0 OR MultiValues != 0 )");
            var actionIdForTitle = dbu.ExecuteScalar(sqlBuilder);
            if (actionIdForTitle != null)
            {
                throw new System.Exception($"The Feature 'ActionTitle' with Id {actionIdForTitle} need to be deleted or renamed before upgrading to Renraro 2023-R2");
            }

            // Same test for ActionIgnore, except that the expected DataType is 12 instead of 2.
            var sqlBuilder2 = new SqlBuilder();
            sqlBuilder2.AppendLine("DECLARE @actionsFolderId INT");
            sqlBuilder2.AppendLine("SELECT @actionsFolderId = Id FROM Types WHERE Name = 'ActionsFolder'");
            sqlBuilder2.AppendLine("SELECT Id FROM Types");
            sqlBuilder2.AppendLine("WHERE Name = 'ActionIgnore'");
            sqlBuilder2.AppendLine("AND ( ParentID != @actionsFolderId OR DataType != 12 OR Inheritable != 0 OR SelectValues != 0 OR AllowHierarchy != 0 OR DoListSorting != 0 OR MultiValues != 0 )");
            var actionIdForIgnore = dbu.ExecuteScalar(sqlBuilder2);
            if (actionIdForIgnore != null)
            {
                throw new System.Exception($"The Feature 'ActionIgnore' with Id {actionIdForIgnore} need to be deleted or renamed before upgrading to Renraro 2023-R2");
            }
        }
    }
}
