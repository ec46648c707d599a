/*
 * Picks the script class that upgrades the database to one target version and keeps the ordered
 * list of known database versions. ExecuteScriptForVersion compares version.ToString() with string
 * literals, so the Version must format exactly as listed: new Version("5.2") gives "5.2" and
 * matches, but new Version(5, 2, 0) gives "5.2.0" and matches nothing. A version with no case runs
 * no scripts and raises no error. Only some script classes take dbProps, and only 5.4 also takes
 * the progress callback.
 */
using System;
using System.Collections.Generic;
using Renraro.Data;

namespace Lorviro.DBInstaller
{
    public class DBScriptsFrom5_2
    {
        /// <summary>
        /// Same prefix that each per-version class starts its SQL resource path with, for example
        /// DBInstallerFrom5_2.Version5_3.
        /// </summary>
        public const string DBInstallerFrom5_2 = "DBInstallerFrom5_2.";

        /// <summary>
        /// Shared DbUtils handed to every per-version script, so they all run on the connection
        /// state the caller set up.
        /// </summary>
        private DbUtils _dbu;

        public DBScriptsFrom5_2(DbUtils dbu)
        {
            _dbu = dbu;
        }

        /// <summary>
        /// Runs a single version step per call. A caller moving several versions forward has to
        /// call it once per version, in ascending order.
        /// </summary>
        public void ExecuteScriptForVersion(Version version, DatabaseProperties dbProps, Action<string> updateProgress)
        {
            switch (version.ToString())
            {
                case "5.2": DBScriptsVersion5_2.ExecuteScripts(_dbu); break;
                case "5.2.1": DBScriptsVersion5_2_1.ExecuteScripts(_dbu); break;
                case "5.2.2": DBScriptsVersion5_2_2.ExecuteScripts(_dbu); break;
                case "5.3": DBScriptsVersion5_3.ExecuteScripts(_dbu); break;
                case "5.3.1": DBScriptsVersion5_3_1.ExecuteScripts(_dbu); break;
                case "5.3.2": DBScriptsVersion5_3_2.ExecuteScripts(_dbu); break;
                case "5.4": DBScriptsVersion5_4.ExecuteScripts(_dbu, dbProps, updateProgress); break;
                case "5.4.1": DBScriptsVersion5_4_1.ExecuteScripts(_dbu); break;
                case "5.4.2": DBScriptsVersion5_4_2.ExecuteScripts(_dbu); break;
                case "5.4.3": DBScriptsVersion5_4_3.ExecuteScripts(_dbu); break;
                case "5.5": DBScriptsVersion5_5.ExecuteScripts(_dbu, dbProps); break;
                case "5.5.1": DBScriptsVersion5_5_1.ExecuteScripts(_dbu, dbProps); break;
                case "5.5.2": DBScriptsVersion5_5_2.ExecuteScripts(_dbu, dbProps); break;
                case "5.6": DBScriptsVersion5_6.ExecuteScripts(_dbu, dbProps); break;
                case "5.6.1": DBScriptsVersion5_6_1.ExecuteScripts(_dbu, dbProps); break;
                case "5.6.2": DBScriptsVersion5_6_2.ExecuteScripts(_dbu, dbProps); break;
                case "5.7": DBScriptsVersion5_7.ExecuteScripts(_dbu, dbProps); break;
                case "5.7.1": DBScriptsVersion5_7_1.ExecuteScripts(_dbu, dbProps); break;
                case "5.8": DBScriptsVersion5_8.ExecuteScripts(_dbu, dbProps); break;
                case "5.8.1": DBScriptsVersion5_8_1.ExecuteScripts(_dbu, dbProps); break;
                case "5.8.2": DBScriptsVersion5_8_2.ExecuteScripts(_dbu, dbProps); break;
                case "5.8.3": DBScriptsVersion5_8_3.ExecuteScripts(_dbu, dbProps); break;
                case "5.8.4": DBScriptsVersion5_8_4.ExecuteScripts(_dbu, dbProps); break;
                case "5.9": DBScriptsVersion5_9.ExecuteScripts(_dbu, dbProps); break;
            }
        }

        /// <summary>
        /// Versions are in numeric order, not string order: "4.10" comes after "4.9.1", although as
        /// plain strings "4.10" sorts before "4.9". Only the entries from "5.2" onward have a case
        /// in ExecuteScriptForVersion.
        /// </summary>
        public static List<string> DBVersions = new List<string>
        {
            "2.3",
            "2.4",
            "2.5",
            "2.6",
            "2.7",
            "3.0",
            "3.5",
            "4.5",
            "4.6",
            "4.7",
            "4.8",
            "4.8.1",
            "4.8.2",
            "4.9",
            "4.9.1",
            "4.10",
            "4.10.4",
            "4.10.5",
            "5.0",
            "5.0.1",
            "5.1",
            "5.1.1",
            "5.2", "5.2.1", "5.2.2",
            "5.3", "5.3.1", "5.3.2",
            "5.4", "5.4.1", "5.4.2", "5.4.3",
            "5.5", "5.5.1", "5.5.2",
            "5.6", "5.6.1", "5.6.2",
            "5.7", "5.7.1",
            "5.8", "5.8.1", "5.8.2", "5.8.3", "5.8.4",
            "5.9"
        };
    }
}
