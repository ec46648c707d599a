/*
 * Upgrades to 5.9 by running embedded SQL scripts in a fixed order on the caller's connection. C#
 * conversions are placed between them wherever data must be moved between schema changes. Each
 * conversion runs after the scripts before it and before those after it, so reordering can leave a
 * conversion without the columns or tables it reads or writes. Nothing here catches exceptions, so
 * a failing step stops all later ones.
 */
using Lorviro.DBInstaller.DBInstallerFrom5_2.Version5_9;

namespace Lorviro.DBInstaller
{
    public class DBScriptsVersion5_9
    {
        private const string SQLPATH = "DBInstaller.Version5_9.";

        public static void ExecuteScripts(DbUtils dbu, DatabaseProperties dbProps)
        {
            dbu.ExecuteNonQueryRessource(SQLPATH + "EnablePreviousValuesTriggers.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "Binaries_BinariesUpdated_LogTr.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "Binaries_DropBinariesLog.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "Binaries_LogView.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "InstallActionCommand.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "AssignNewRolesForSupplierPortalAndAuditLog.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "DisableUnsupportedSchedulings.sql");

            dbu.ExecuteNonQueryRessource(SQLPATH + "ChannelsAddDataColumn.sql");
            // Reads the ChannelNames and ChannelRelatedFeatures tables and writes the Channels
            // Data column, so it needs the column script before it and must stay ahead of the
            // script that follows.
            ChannelsMoveToData.Converting(dbu, dbProps);
            dbu.ExecuteNonQueryRessource(SQLPATH + "ChannelsDropNamesAndReleatedFeatures.sql");
            
            dbu.ExecuteNonQueryRessource(SQLPATH + "UsersAddOldHashedPasswordColumn.sql");
            PasswordToHashed.RemoveEncryptDecrypt(dbu, dbProps);
            
            dbu.ExecuteNonQueryRessource(SQLPATH + "Audit_logging_User_Management.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "UserClientSettingsExtended.sql");
            // Placed after the extended client settings script and before
            // Users_RemoveClientSettingsColumn.sql, so the migration runs between those two
            // scripts.
            MigrateClientSettingsToExtended.Execute(dbu);
            dbu.ExecuteNonQueryRessource(SQLPATH + "Users_EventHandlingTr.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "Users_RemoveLastLogonColumn.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "Users_RemoveClientSettingsColumn.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "Users_PasswordChangeColumns.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "Users_System_Versioning.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "UserLanguages_System_Versioning.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "GroupUsers_System_Versioning.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "UserPermits_System_Versioning.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "OrganizationUsers_System_Versioning.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "PublicationsExcludeEmptyReports.sql");

            dbu.ExecuteNonQueryRessource(SQLPATH + "Types_TypesModifedTr.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "FilteredValuesAddForeignKeyToTypes.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "IX_Binaries_Bytes_IsNull.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "IX_SpecsLog_IncludingAll.sql");
            // This resource name contains a space, so the embedded file name must match it
            // exactly.
            dbu.ExecuteNonQueryRessource(SQLPATH + "Remove IX_SpecsLog_ItemId.sql");

            dbu.ExecuteNonQueryRessource(SQLPATH + "AlterLogViewToIncludeLogId.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "SearchMember_DropScope.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "AddMissingSupplierPortalRowToCacheInfo.sql");
            dbu.ExecuteNonQueryRessource(SQLPATH + "AiValueGenerationTemplates_AddNameColumn.sql");
            // Last step; like the channel conversion it also receives dbProps.
            SchedulingUpdateTimeZones.Converting(dbu, dbProps);
        }
    }
}
