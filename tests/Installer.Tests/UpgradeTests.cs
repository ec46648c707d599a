using System;
using System.Collections;
using System.Collections.Generic;
using Lorviro.DBInstaller.Dialogs.Upgrade;
using Microsoft.Data.SqlClient;
using Renraro;
using Xunit;

namespace Lorviro.DBInstaller.Tests
{
    /// <summary>
    /// The upgrade of a seeded database against the SQL Server stand-in, as the upgrade pages run it.
    /// </summary>
    public class UpgradeTests
    {
        /// <summary>
        /// The upgrade reads its connection and target version from the "DatabaseProperties" entry,
        /// so version here is the version to upgrade to.
        /// </summary>
        private static Hashtable state(StandIn server, string version) => new Hashtable
        {
            ["DatabaseProperties"] = new DatabaseProperties { ConnectionString = server.ConnectionString, DatabaseName = "Renraro", Version = version }
        };

        [Fact]
        public void Upgrade_From57To60_RunsEveryStepStoresTheNewVersionAndCreatesTheTasks()
        {
            using (var server = new StandIn("--seed", "Renraro=5.7"))
            {
                var st = state(server, "6.0");
                // with Settings present, 6.0 also opens Mono's System.Data.SqlClient, which has no ConnectRetryCount
                ((DatabaseProperties)st["DatabaseProperties"]).ConnectionString = server.ConnectionString.Replace(";ConnectRetryCount=0", "");
                // Settings is given a multi-factor mail host, so the 5.8 step has a value to move
                // into a remote connection.
                using (var cn = new SqlConnection(server.ConnectionString + ";Initial Catalog=Renraro"))
                {
                    cn.Open();
                    new SqlCommand("UPDATE Metadata SET Settings = '<Settings><ADIntegration><MultiFactorAuthentication><Host>smtp.example</Host>"
                        + "</MultiFactorAuthentication></ADIntegration></Settings>'", cn).ExecuteNonQuery();
                }
                // For this state, the next page chosen is the scheduled-tasks page.
                Assert.IsType<UpgradeScheduledTasks>(APP.GetNextUpgradeForm(st));
                var progress = new List<string>();

                new DBSetupBase(st).MasterUpgrade(progress.Add, new Version("6.0"));

                var props = (DatabaseProperties)st["DatabaseProperties"];
                using (var cn = new SqlConnection(props.RenraroDatabaseConnectionString))
                {
                    cn.Open();
                    // The stored version must read "6.0" after every step has run.
                    Assert.Equal("6.0", new SqlCommand("SELECT DatabaseVersion FROM Metadata", cn).ExecuteScalar());
                    // 5.8 moves the multi-factor mail host into an SMTP remote connection
                    Assert.Equal((int)Renraro.Model.RemoteOrigin.Smtp, Convert.ToInt32(new SqlCommand("SELECT Type FROM RemoteConnections", cn).ExecuteScalar()));
                }
                // All three system tasks must exist after the upgrade.
                Assert.NotNull(SystemTaskHelper.GetUpdateLicenseTask(props));
                Assert.NotNull(SystemTaskHelper.GetUpdateStatisticsTask(props));
                Assert.NotNull(SystemTaskHelper.GetRebuildIndexesTask(props));
                // the 6.0 scripts add the weekly log clean-up task
                Assert.Single(new Tasks(props.ConnectionStringSettings).GetTasksByTaskActionType(Renraro.Scheduling.TaskActionType.System_DeleteOldLogEntries));
                Assert.Contains(progress, p => p.Contains("Upgrading to version 6.0"));
            }
        }

        [Theory]
        [InlineData("5.8.4", "You cannot downgrade")]
        [InlineData("5.9", "already version '5.9'")]
        public void Upgrade_ToAnOlderOrTheSameVersion_IsRefused(string version, string message)
        {
            using (var server = new StandIn("--seed", "Renraro=5.9"))
            {
                var ex = Assert.Throws<PUserException>(() => APP.GetNextUpgradeForm(state(server, version)));
                Assert.Contains(message, ex.Message);
            }
        }
    }
}
