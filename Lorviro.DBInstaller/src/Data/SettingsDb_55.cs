/*
 * Gives access to the Settings table in the schema that has no ValueEncrypted column, so values
 * are read and written as plain text and every row is reported as not sensitive. Rows are either
 * global, with a NULL EnvironmentId, or tied to an environment. For an environment row, the
 * caller's environment GUID is matched against EnvironmentDefinitions.EnvironmentId, and the row
 * links to that definition's internal ID. upsert calls getRow first and issues an UPDATE when a
 * row exists, otherwise an INSERT.
 */
extern alias Lib3;

using System;
using System.Data;
using Lorviro.DBInstaller.Data;
using Microsoft.Data.SqlClient;
using Lib3::Renraro.Data;
using Lib3::Renraro.Model;

namespace Lorviro.DBInstaller.Data {
#pragma warning disable CS0618 // Type or member is obsolete

    class SettingsDb_55 : SettingsDb {
        public SettingsDb_55(IRenraroConnectionStringSettings connectionStringSettings) : base(connectionStringSettings) { }

        /// <summary>
        /// Returns null when no row matches; otherwise returns the first row's Value, which may
        /// itself be null.
        /// </summary>
        protected override (string value, bool sensitive)? getRow(SettingType type, Guid? environmentId) {

            SqlBuilder sql;
            if(environmentId != null) {
                sql = new SqlBuilder(@"SELECT S.[Value] FROM [dbo].[Settings] S INNER JOIN [dbo].[EnvironmentDefinitions] E ON E.[ID] = S.[EnvironmentId] WHERE S.[Type] = @type AND E.[EnvironmentId] = @EnvironmentId");
                sql.Parameters.AddWithValue("EnvironmentId", environmentId.Value);
            } else {
                sql = new SqlBuilder(@"SELECT S.[Value] FROM [dbo].[Settings] S WHERE S.[Type] = @type AND S.[EnvironmentId] IS NULL");
            }
            // The setting type is stored as its integer value.
            sql.Parameters.AddWithValue("type", (int)type);
            var table = new DataTable("Settings");
            _dbu.Fill(sql, table);
            if(table.Rows.Count == 0)
                return null;
            var row = table.Rows[0];
            return (row.IsNull("Value") ? null : row.Field<string>("Value"), sensitive: false);//support for serverapi url tokens is not available in dbinstaller.
        }

        /// <summary>
        /// The value is written unchanged, because this schema has no encryption.
        /// </summary>
        protected override void upsert(SettingType type, Guid? environmentId, string value) {
            var row = getRow(type, environmentId);

            SqlBuilder sql;
            

            if(row != null) {
                if(environmentId != null) {
                    sql = new SqlBuilder(@"UPDATE S SET S.[Value] = @value FROM [dbo].[Settings] S INNER JOIN [dbo].[EnvironmentDefinitions] E ON E.[ID] = S.[EnvironmentId] WHERE S.[Type] = @type AND E.[EnvironmentId] = @EnvironmentId");
                    sql.Parameters.AddWithValue("EnvironmentId", environmentId.Value);
                } else {
                    sql = new SqlBuilder(@"UPDATE [dbo].[Settings] SET [Value] = @value WHERE [Type] = @type AND [EnvironmentId] IS NULL");
                }
            } else {
                //insert
                if(environmentId != null) {
                    // INSERT ... SELECT takes the internal ID from EnvironmentDefinitions, so
                    // nothing is inserted when no definition has that environment GUID.
                    sql = new SqlBuilder(@"INSERT INTO [dbo].[Settings] (EnvironmentId, Type, Value) SELECT [Id], @type, @value FROM [dbo].[EnvironmentDefinitions] WHERE [EnvironmentId] = @EnvironmentId");
                    sql.Parameters.AddWithValue("EnvironmentId", environmentId.Value);
                } else {
                    sql = new SqlBuilder(@"INSERT INTO [dbo].[Settings] (Type, Value) VALUES ( @type, @value )");
                }
            }
            sql.Parameters.AddWithValue("type", (int)type);
            sql.Parameters.AddWithValue("value", value);
            _dbu.ExecuteNonQuery(sql);
        }
    }
}
