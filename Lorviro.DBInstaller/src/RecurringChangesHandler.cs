/*
 * Runs the steps repeated after every install or upgrade: enabling Query Store, creating system
 * tasks, and then resetting the ServiceAccount user's password when one is supplied. The Query
 * Store step reuses the cancellation token carried by the given DbUtils.
 */
using Renraro.Data;
using Renraro.PasswordUtil;
using System;

namespace Lorviro.DBInstaller;

public static class RecurringChangesHandler
{
    public static void DoRecurringChecksAndChanges(
        Action<string> updateProgress,
        DatabaseProperties dbProps,
        SqlServerVersionInfo sqlServerVersionInfo,
        DbUtils dbu)
    {
        QueryStoreUtil.EnableQueryStore(dbProps.ConnectionString, dbProps.DatabaseName, sqlServerVersionInfo, dbu.CancellationToken);
        SystemTaskHelper.CreateNecessaryTasks(updateProgress, dbProps);
        RecurringChangesHandler.setServiceAccountPassword(dbProps, dbu);
    }

    private static void setServiceAccountPassword(DatabaseProperties dbProps, DbUtils dbu)
    {
        // A null password leaves the account untouched.
        if (dbProps.ServiceAccountPassword == null)
            return;
        // If Users has an OldHashedPassword column, the newer schema is in place: it stores the
        // new hash plus the SHA-256 form, stamps the change time in UTC and clears the
        // change-required flag. Older schemas only get the SHA-256 value in Password.
        if (dbu.ExecuteScalar("SELECT 1 FROM sys.columns WHERE Name = N'OldHashedPassword' AND Object_ID = Object_ID('Users')") != null)
        {
            SqlBuilder sqb = new SqlBuilder();
            sqb.AppendLine("UPDATE Users");
            sqb.AppendLine("SET Password=@HashedPassword, OldHashedPassword=@OldHashedPassword, PasswordLastChanged=@PasswordLastChanged, ChangePasswordRequired=@ChangePasswordRequired");
            sqb.AppendLine("WHERE ID = @UserID");
            sqb.Parameters.AddWithValue("@UserID", "ServiceAccount");
            sqb.Parameters.AddWithValue("@HashedPassword", PasswordHasher.Instance.HashPassword(dbProps.ServiceAccountPassword).AsSeparatedString());
            sqb.Parameters.AddWithValue("@OldHashedPassword", PasswordToHashed.EncryptSHA256(dbProps.ServiceAccountPassword));
            sqb.Parameters.AddWithValue("@PasswordLastChanged", DateTime.UtcNow);
            sqb.Parameters.AddWithValue("@ChangePasswordRequired", false);
            dbu.ExecuteNonQuery(sqb);
        }
        else
        {
            SqlBuilder sqb = new SqlBuilder();
            sqb.AppendLine("UPDATE Users");
            sqb.AppendLine("SET Password=@Password");
            sqb.AppendLine("WHERE ID = @UserID");
            sqb.Parameters.AddWithValue("@UserID", "ServiceAccount");
            sqb.Parameters.AddWithValue("@Password", PasswordToHashed.EncryptSHA256(dbProps.ServiceAccountPassword));
            dbu.ExecuteNonQuery(sqb);
        }
    }
}
