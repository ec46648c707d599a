/*
 * Gives access to the Settings table in the schema with a ValueEncrypted column, which marks
 * values stored encrypted. getRow returns the stored Value together with that flag, and upsert
 * uses the flag to decide whether to encrypt the new value before writing it. Global rows have a
 * NULL EnvironmentId; environment rows are found by joining EnvironmentDefinitions on the
 * environment GUID.
 */
extern alias Lib3;

using System;
using System.Data;
using Lorviro.DBInstaller.Data;
using Microsoft.Data.SqlClient;
using Lib3::Renraro.Data;
using Lib3::Renraro.Model;
using Lib3::Renraro.Security;

namespace Lorviro.DBInstaller.Data {
    class SettingsDb_60 : SettingsDb {
        public SettingsDb_60(IRenraroConnectionStringSettings connectionStringSettings) : base(connectionStringSettings) { }

        protected override (string value, bool sensitive)? getRow(SettingType type, Guid? environmentId) {
            SqlBuilder sql;
            if(environmentId != null) {
                sql = new SqlBuilder(@"SELECT S.[Value], S.[ValueEncrypted] FROM [dbo].[Settings] S INNER JOIN [dbo].[EnvironmentDefinitions] E ON E.[ID] = S.[EnvironmentId] WHERE S.[Type] = @type AND E.[EnvironmentId] = @EnvironmentId");
                sql.Parameters.AddWithValue("EnvironmentId", environmentId.Value);
            } else {
                sql = new SqlBuilder(@"SELECT S.[Value], S.[ValueEncrypted] FROM [dbo].[Settings] S WHERE S.[Type] = @type AND S.[EnvironmentId] IS NULL");
            }
            sql.Parameters.AddWithValue("type", (int)type);
            var table = new DataTable("Settings");
            _dbu.Fill(sql, table);
            if(table.Rows.Count == 0)
                return null;
            var row = table.Rows[0];
            // Value is returned as stored, so for a sensitive row it is the encrypted text; the
            // second item tells the caller which case applies.
            return (row.IsNull("Value") ? null : row.Field<string>("Value"), sensitive: row.Field<bool>("ValueEncrypted"));
        }

        protected override void upsert(SettingType type, Guid? environmentId, string value) {
            var row = getRow(type, environmentId);
            // An existing row keeps its own flag, and only a new row takes its sensitivity from
            // IsSensitive(type). For example, a row stored with ValueEncrypted = 1 is encrypted
            // again even when IsSensitive(type) returns false.
            var sensitive = row?.sensitive ?? IsSensitive(type);
            var encryptedValue = sensitive ? DataProtection.Encrypt(value) : value;
            SqlBuilder sql;
            if(row != null) {
                // Updates leave ValueEncrypted untouched, which matches the encryption choice made
                // above from the same row.
                if(environmentId != null) {
                    sql = new SqlBuilder(@"UPDATE S SET S.[Value] = @value FROM [dbo].[Settings] S INNER JOIN [dbo].[EnvironmentDefinitions] E ON E.[ID] = S.[EnvironmentId] WHERE S.[Type] = @type AND E.[EnvironmentId] = @EnvironmentId");
                    sql.Parameters.AddWithValue("EnvironmentId", environmentId.Value);
                } else {
                    sql = new SqlBuilder(@"UPDATE [dbo].[Settings] SET [Value] = @value WHERE [Type] = @type AND [EnvironmentId] IS NULL");
                }
            } else {
                if(environmentId != null) {                    
                    sql = new SqlBuilder(@"INSERT INTO [dbo].[Settings] (EnvironmentId, Type, Value, ValueEncrypted) SELECT [Id], @type, @value, @ValueEncrypted FROM [dbo].[EnvironmentDefinitions] WHERE [EnvironmentId] = @EnvironmentId");
                    sql.Parameters.AddWithValue("EnvironmentId", environmentId.Value);
                } else {
                    sql = new SqlBuilder(@"INSERT INTO [dbo].[Settings] (Type, Value, ValueEncrypted) VALUES ( @type, @value, @ValueEncrypted )");
                }
                // Only inserts set ValueEncrypted, recording whether the stored value was
                // encrypted.
                sql.Parameters.AddWithValue("ValueEncrypted", sensitive);
            }
            sql.Parameters.AddWithValue("type", (int)type);
            sql.Parameters.AddWithValue("value", encryptedValue);
            _dbu.ExecuteNonQuery(sql);
        }

    }
}
