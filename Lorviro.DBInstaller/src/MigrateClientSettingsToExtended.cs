using System.Data;
using System.Linq;
using System.Text.Json.Nodes;
using System.Xml.Linq;
using Renraro.Data;

namespace Lorviro.DBInstaller.DBInstallerFrom5_2.Version5_9;

/// <summary>
/// Copies each user's XML client settings (Users.ClientSettings) into UserClientSettingsExtended as a
/// JSON object, before the 5.9 scripts drop the old column. Each child element of the XML root becomes a
/// property named in camel case ("DateFormat" -> "dateFormat"); whole numbers and true/false keep their type.
/// </summary>
public static class MigrateClientSettingsToExtended
{
    public static void Execute(DbUtils dbu)
    {
        DataTable users = new DataTable("Users");
        dbu.Fill("SELECT ID, ClientSettings FROM Users WHERE ClientSettings IS NOT NULL", users);
        foreach (DataRow row in users.Rows)
        {
            string json = toJson(row["ClientSettings"].ToString());
            if (json == null)
                continue;
            SqlBuilder sqb = new SqlBuilder();
            sqb.AppendLine("IF EXISTS(SELECT 1 FROM UserClientSettingsExtended WHERE UserID = @UserID)");
            sqb.AppendLine("    UPDATE UserClientSettingsExtended SET GeneralClientSettings = @Settings WHERE UserID = @UserID");
            sqb.AppendLine("ELSE");
            sqb.AppendLine("    INSERT INTO UserClientSettingsExtended (UserID, GeneralClientSettings) VALUES (@UserID, @Settings)");
            sqb.Parameters.AddWithValue("@UserID", row["ID"].ToString());
            sqb.Parameters.AddWithValue("@Settings", json);
            dbu.ExecuteNonQuery(sqb);
        }
    }

    /// <summary>
    /// Returns null for text that is not XML or has no settings, so such a user keeps no extended row.
    /// </summary>
    private static string toJson(string clientSettingsXml)
    {
        XElement root;
        try
        {
            root = XDocument.Parse(clientSettingsXml).Root;
        }
        catch (System.Xml.XmlException)
        {
            return null;
        }
        if (root == null || !root.Elements().Any())
            return null;
        JsonObject settings = new JsonObject();
        foreach (XElement element in root.Elements())
        {
            string name = char.ToLowerInvariant(element.Name.LocalName[0]) + element.Name.LocalName.Substring(1);
            if (int.TryParse(element.Value, out int number))
                settings[name] = number;
            else if (bool.TryParse(element.Value, out bool flag))
                settings[name] = flag;
            else
                settings[name] = element.Value;
        }
        return settings.ToJsonString();
    }
}
