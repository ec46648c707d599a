/*
 * Rewrites the schedule time zone in each task's Triggers XML from a Windows zone ID to an IANA
 * name, in place.
 */
using System;
using System.Data;
using System.Linq;
using Renraro.Data;
using TimeZoneConverter;

namespace Lorviro.DBInstaller
{
	public class SchedulingUpdateTimeZones
	{
		public static void Converting(DbUtils dbu, DatabaseProperties dbProps)
		{
				SqlBuilder selectSb = new SqlBuilder(@"SELECT Id, Triggers.value('(Triggers/Trigger/Schedule/TimeZone/text())[1]', 'nvarchar(100)' ) AS TimeZoneValue FROM Tasks;", 100);

				DataTable dt = new DataTable("Tasks");
				dbu.Fill(selectSb, dt);

				foreach (DataRow row in dt.Rows)
				{
					int id = (int)row["Id"];
					object timeZone = row["TimeZoneValue"];

					// DBNull interpolates to an empty string, so tasks without a TimeZone node are
					// skipped. Values that are already known IANA names are left alone below.
					if (string.IsNullOrWhiteSpace($"{timeZone}") == false)
					{
						if (TZConvert.KnownIanaTimeZoneNames.Contains(timeZone?.ToString()) == false)
						{
							// Timezone converted from format like "Pacific Standard Time" to "America/Los_Angeles"
							string newIanaTimeZone;
							if (TimeZoneConverter.TZConvert.TryWindowsToIana(timeZone?.ToString(), out string ianaTimeZone))
							{
								newIanaTimeZone = ianaTimeZone;
							}
							else
							{
								// A Windows name with no IANA mapping becomes UTC rather than
								// keeping its old value.
								newIanaTimeZone = "UTC";
							}

							// Only the first TimeZone text node is replaced, matching the [1] read
							// by the select. sql:variable binds the parameter into the XQuery.
							SqlBuilder updateSb = new SqlBuilder(@"UPDATE Tasks SET Triggers.modify('replace value of (/Triggers/Trigger/Schedule/TimeZone/text())[1] with sql:variable(""@TimeZone"")' ) WHERE Id = @Id", 100);
							updateSb.Parameters.AddWithValue("TimeZone", newIanaTimeZone);
							updateSb.Parameters.AddWithValue("Id", id);

							dbu.ExecuteNonQuery(updateSb);
						}
					}
				}
		}
	}
}
