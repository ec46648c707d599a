/*
 * Upgrades a database from 4.8.2 to 4.9 inside one transaction that rolls back on any exception.
 * UpgradeCoreFirst drops the code objects and then rewrites binary identifiers across the
 * Binaries, BinariesLog and SpecsLog tables, so that each logged binary version gets its own GUID.
 * It then applies the schema scripts and the post-schema data script, which receives the default
 * job settings as an XML parameter. Last, it recreates triggers, functions and procedures from
 * several version folders. The rewrite loads log rows into DataTables and groups them by item,
 * spec type and language. It fills three maps and sends the resulting UPDATE statements in
 * batches. UpgradeCoreLast re-enables the logging triggers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Lorviro.DBInstaller.Version4_9.Upgrade
{
    /// <summary>
    /// Summary description for Upgrade.
    /// </summary>
    public class UpgradeCore : DBSetupBase
    {
        public UpgradeCore(IDictionary state)
            : base(state)
        {
        }

        protected static Version PreviousVersion = new Version(4, 8, 2);

        override public void Upgrade()
        {
            try
            {
                DBU.OpenConnection(IsolationLevel.ReadUncommitted);
                // On any other version nothing runs and the empty transaction is committed.
                if (CurrentVersion == PreviousVersion)
                {
                    UpgradeCoreFirst();
                    UpgradeCoreLast();
                }
                DBU.Commit();
            }
            catch ( Exception)
            {
                DBU.Rollback();
                throw;
            }
            finally
            {
                DBU.CloseConnection();
            }
        }

        protected void UpgradeCoreFirst()
        {
            // The code objects are dropped before the identifier rewrite and the schema scripts
            // touch the tables.
            DropAllCode();
            // In V 4.9 we change how data are saved in LOG tables and add UNIQUE binary-related GUID
            specAndBinaryLogFixToUseUniqueBinaryIds();
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_9.Upgrade.2B Schema1.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_9.Upgrade.2B Schema2.sql");
			var script = Renraro.Do.GetRessource("DBInstallerBefore5_2.Version4_9.Upgrade.2C Post SchemaData.sql");
			// The placeholder gets "0" when demo data is included and "1" otherwise.
			script = script.Replace("#AddBoolean#", DbProps.IncludeDemoData ? "0" : "1");
			// The default global job settings are serialized to an XML string and passed as a
			// parameter value to the post-schema script.
			DBU.ExecuteNonQueryWithParameters(script, null, Renraro.Jobs.JobGlobalSettingValue.CreateWithDefaults().AsXDocument().ToString());
            // The triggers, functions and procedures come from the 4.9, 4.8.2, 4.7 and 4.8
            // folders. Each object set is taken from the listed folder.
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_9.Upgrade.2C CodeTriggersOnBinaries.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_9.Setup.2C CodeTriggersOnSpecs.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_8_2.Setup.2A CodeUDF.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_8_2.Setup.2B CodeSP.sql");
            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Setup.2C CodeTriggersOnItems.sql");
			DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_8.Setup.2C CodeTriggersOnJobs.sql");
        }
        /// <summary>
        /// Gives each binary log entry a new GUID, then points the matching spec log rows and
        /// Binaries rows at those GUIDs. The SQL text below is a shared chain of CTEs, reused by
        /// two final SELECTs. It first finds BinaryIDs that occur in more than one Binaries row
        /// with VariantID of at least 0, then the spec log rows that reference them, then the
        /// binary log rows for those same BinaryIDs. Each binary log row is tagged with the spec
        /// log's ItemID, SpecType and Language.
        /// </summary>
        private void specAndBinaryLogFixToUseUniqueBinaryIds() {
            // 1. Get binaries with more than 1 version id
            // 2. Select all log records related to these Ids
            var binaryWithMoreThanOneVersionCombinedData = @"
                ;WITH AllBinariesWithVersions AS (
                    -- Select binaries which have at least 1 log entry
                    SELECT BinaryID, COUNT(*) countx FROM Binaries
                    WHERE VariantID >= 0
                    GROUP BY BinaryID
                    HAVING COUNT(*) > 1
                ),
                AllSpecLogs AS (
                    -- Get related specLogs
                    -- The list has everything needed to insert new records to specLogs
                    SELECT sl.ItemID, sl.SpecType, sl.[Language], sl.BinaryID, sl.LogKind, sl.LogDate, sl.LogID
                   FROM SpecsLog sl
                        JOIN AllBinariesWithVersions abwv ON ( abwv.BinaryID = sl.BinaryID )
                    WHERE sl.BinaryID IS NOT NULL
                ),
                AllBinaryLogs AS (
                    -- Select all binaryLog records related to preselected specs.
                    -- All binary ID changes must be present in specLog table as seperate records, so this selection 
                    -- should lead to all relevant binary selection.
                    SELECT DISTINCT 
                        asl.ItemID, asl.SpecType, asl.[Language], -- key
                        bl.BinaryID, bl.VersionID, bl.LogKind, bl.LogDate, bl.LogID, bl.LogBinaryID
                    FROM BinariesLog bl
                        JOIN AllSpecLogs asl ON ( asl.BinaryID = bl.BinaryID )
                )";

            // The rows come back ordered by the key and then newest first.
            // processBinLogDataForSpec relies on this descending LogDate order within each key.
            var binariesLogDataSelect = binaryWithMoreThanOneVersionCombinedData + @"
                SELECT 
                    abl.ItemID, abl.SpecType, abl.[Language], -- key
                    abl.BinaryID, abl.VersionID, abl.LogKind, abl.LogDate, abl.LogID, abl.LogBinaryID
                FROM AllBinaryLogs abl 
                ORDER BY abl.ItemID, abl.SpecType, abl.[Language], abl.LogDate DESC
            ";
            // The spec log rows use the same key and the same newest-first order as the binary log
            // rows.
            var specsLogDataSelect = binaryWithMoreThanOneVersionCombinedData + @"
                SELECT 
                    asl.ItemID, asl.SpecType, asl.[Language], -- key 
                    asl.BinaryID, asl.LogKind, asl.LogDate, asl.LogID  
                FROM AllSpecLogs asl
                ORDER BY asl.ItemID, asl.SpecType, asl.[Language], asl.LogDate DESC
            ";
            var binariesLogData = new DataTable("BinariesLogs");
            var specsLogData = new DataTable("SpecsLogs");
            DBU.Fill(binariesLogDataSelect, binariesLogData);
            DBU.Fill(specsLogDataSelect, specsLogData);

            // The grouping key joins the three key columns with underscores; for example item 12,
            // spec type 3 and language "en" give "12_3_en". Both lookups build the key the same
            // way so their groups pair up.
            var binLogsGrouped = binariesLogData.AsEnumerable().Cast<DataRow>().ToLookup(dr => $"{dr["ItemID"]}_{dr["SpecType"]}_{dr["Language"]}");
            var specLogsGrouped = specsLogData.AsEnumerable().Cast<DataRow>().ToLookup(dr => $"{dr["ItemID"]}_{dr["SpecType"]}_{dr["Language"]}");
            var binLogIdVsNewBinaryIdDic = new Dictionary<string, string>();
            var specsLogIdVsNewBinaryIdDic = new Dictionary<string, string>();
            var binIdVsVariantIDVsNewBinaryIdDic = new Dictionary<string, Dictionary<string, string>>();
            // Each binary log row's key comes from a joined spec log row, so a matching spec log
            // group is expected for every key iterated here.
            foreach (var binDataForGroup in binLogsGrouped) {
                var key = binDataForGroup.Key;
                var binLogs = binDataForGroup.ToList();
                var specLogs = specLogsGrouped.Contains(key) ? specLogsGrouped[key].ToList() : null;
                processBinLogDataForSpec(binLogs, specLogs, binLogIdVsNewBinaryIdDic, specsLogIdVsNewBinaryIdDic, binIdVsVariantIDVsNewBinaryIdDic);
            }

            // All updates are collected as SQL text first and sent only after every group has been
            // processed.
            var allUpdates = new List<string>();
            foreach (var key in binLogIdVsNewBinaryIdDic.Keys) {
                var newBinID = binLogIdVsNewBinaryIdDic[key];
                // Every rewritten binary log row gets its GUID as both BinaryID and LogBinaryID,
                // and its VersionID is reset to 1.
                allUpdates.Add("UPDATE BinariesLog SET BinaryID = '" + newBinID + "', LogBinaryID = '" + newBinID + "', VersionID = 1 WHERE LogID = " + key + " ");
            }
            foreach (var key in specsLogIdVsNewBinaryIdDic.Keys)
            {
                var newBinID = specsLogIdVsNewBinaryIdDic[key];
                allUpdates.Add("UPDATE SpecsLog SET BinaryID = '" + newBinID + "' WHERE LogID = " + key + " ");
            }
            //LOWER ALL BINARY VERSIONS FOR ALL EDITED BINARIES TO 1
            foreach (var binID in binIdVsVariantIDVsNewBinaryIdDic.Keys) {
                // Each old BinaryID and VariantID pair is renamed to the GUID first recorded for
                // it, with VariantID set to 1. The VariantID values come from the binary logs'
                // VersionID column.
                foreach (var variantID in binIdVsVariantIDVsNewBinaryIdDic[binID].Keys) {
                    var newBinaryID = binIdVsVariantIDVsNewBinaryIdDic[binID][variantID];
                    allUpdates.Add("UPDATE Binaries SET BinaryID = '" + newBinaryID + "', VariantID = 1 WHERE BinaryID = '" + binID.Replace("'", "''") + "' AND VariantID = " + variantID + " ");
                }
            }
            // Statements are sent in batches of 200 joined by newlines. For 450 updates, repNum is
            // the ceiling of 2.25, which is 3, and the batches hold 200, 200 and 50 statements. Up
            // to 200 updates go in a single batch.
            if (allUpdates.Count > 0) {
                const int skip = 200;
                var repNum = allUpdates.Count > skip ? (int)Math.Ceiling((double)allUpdates.Count / (double)skip) : 1;
                for (var i = 0; i < repNum; i++) {
                    var skipValue = i * skip;
                    var takeValue = allUpdates.Count - skipValue > skip ? skip : allUpdates.Count - skipValue;
                    var updQuery = string.Join(Environment.NewLine, allUpdates.Skip(skipValue).Take(takeValue));
                    DBU.ExecuteNonQuery(updQuery);
                }
            }
        }

        /// <summary>
        /// Works on one key's rows. The first pass assigns a GUID to every binary log row, and the
        /// second pass maps each spec log row to the GUID of the binary log version that was
        /// current at the spec log's date.
        /// </summary>
        private void processBinLogDataForSpec(List<DataRow> binLogs, List<DataRow> specsLogs,
            Dictionary<string, string> binLogIdVsNewBinaryIdDic, 
            Dictionary<string, string> specsLogIdVsNewBinaryIdDic, 
            Dictionary<string, Dictionary<string, string>> binIdVsVariantIDVsNewBinaryIdDic) {

            // 1 - go through BinaryLogs and calculate new Binary ID for specific LOG ID and put it in a dictionay
            //     log versions are different if binary ID is different and the difference determines whether binary is new (changed)
            //     If not then old binary can be used, but for new binaries new UNIQUE ID (GUID?) is assigned.
            //     so if yes, then new Binary GUUID is generated and put in dictionary (BinaryLogID = NEW BIN GUID)
            foreach (var binLog in binLogs) {
                // A null column comes back as DBNull, whose ToString is empty, so each of these
                // values is at least an empty string.
                var binLogID = binLog["LogID"]?.ToString() ?? "";
                var binBinaryID = binLog["BinaryID"]?.ToString() ?? "";
                var binVersionID = binLog["VersionID"]?.ToString() ?? "";
                // A fresh GUID is made for every row. When several rows share a LogID or a
                // BinaryID and VersionID pair, only the first GUID is kept by the add helpers.
                var newBinID = Guid.NewGuid().ToString() ?? "";
                addNewBinaryToBinariesLogTableUpdateData(binLogIdVsNewBinaryIdDic, binLogID, newBinID);
                addNewBinaryToBinariesTableUpdateData(binIdVsVariantIDVsNewBinaryIdDic, binBinaryID, binVersionID, newBinID);
            }
            // 2 - go through SpecLogs
            //     1. If there is link to some binaryLog element then use its new binary ID stored in the dictionary (should be always the case)!!
            //        for the new spec log record it should be chosen in the right order
            //        and only when newer element is found then the old element is inserted
            //        specs log records are ordered in a reverse chron order!!
            //        nonset values are the latest
            //     2. Save information about modification into dictionary where the key is the LOG ID and the value is ID of known Binary connected to older specLog related to Binary
            foreach (var specLog in specsLogs) {
                var specLogID = specLog["LogID"]?.ToString() ?? "";
                var specBinaryID = specLog["BinaryID"]?.ToString() ?? "";
                // The direct cast requires a non-null LogDate and throws for a DBNull value.
                var specLogDate = (DateTime)specLog["LogDate"];
                DataRow lastUsedLogRow = null;
                // The binary logs run newest first. Rows with the same BinaryID and a date not
                // earlier than the spec log are remembered as the scan goes on. The first older
                // match uses the last remembered row. For example, with logs at 10:00, 09:00 and
                // 08:00, a spec log at 08:30 maps to 09:00, while a spec log at 11:00 maps to
                // nothing.
                for (var i = 0; i < binLogs.Count; i++) {
                    var binLog = binLogs[i];
                    var binBinaryID = binLog["BinaryID"]?.ToString() ?? "";
                    // BinaryIDs are compared case-insensitively.
                    if (string.Compare(specBinaryID, binBinaryID,true) == 0) {
                        var binLogDate = (DateTime)binLog["LogDate"];
                        if (DateTime.Compare(specLogDate, binLogDate) <= 0) {
                            // This tests for the last row of the whole list, not the last matching
                            // row. When the final row matches, it is used directly.
                            if (i == binLogs.Count - 1) {
                                // the last log item is used directly
                                addNewBinaryToSpecsLogTableUpdateData(specsLogIdVsNewBinaryIdDic, binLogIdVsNewBinaryIdDic, specLogID, binLog);
                                // The row is cleared so that the check after the loop does not add
                                // the same spec log again, which would throw.
                                lastUsedLogRow = null;
                                break;
                            } else {
                                lastUsedLogRow = binLog;
                            }
                        } else {
                            // else the last used log version has to be used
                            if (lastUsedLogRow != null) {
                                addNewBinaryToSpecsLogTableUpdateData(specsLogIdVsNewBinaryIdDic, binLogIdVsNewBinaryIdDic, specLogID, lastUsedLogRow);
                                lastUsedLogRow = null;
                            }
                            break;
                        }
                    }
                }
                // This covers scans that run out of rows without meeting an older match; the
                // oldest qualifying row seen is used.
                if (lastUsedLogRow != null) {
                    addNewBinaryToSpecsLogTableUpdateData(specsLogIdVsNewBinaryIdDic, binLogIdVsNewBinaryIdDic, specLogID, lastUsedLogRow);
                }
            }
        }

        private static void addNewBinaryToBinariesLogTableUpdateData(Dictionary<string, string> binLogIdVsNewBinaryIdDic, string logId, string newBinaryId) {
            // The first GUID recorded for a LogID is kept, and later ones are ignored.
            if (!binLogIdVsNewBinaryIdDic.ContainsKey(logId)) { // not likely, the binary log table should only contain a unique list
                binLogIdVsNewBinaryIdDic.Add(logId, newBinaryId);
            }
        }
        /// <summary>
        /// The map is nested as old BinaryID, then VariantID, then new GUID. A null inner map is
        /// replaced, and only the first GUID per variant is kept.
        /// </summary>
        private static void addNewBinaryToBinariesTableUpdateData(Dictionary<string, Dictionary<string, string>> binIdVsVariantIDVsNewBinaryIdDic, string oldBinaryId, string oldVariantId, string newBinaryId) {
            if (binIdVsVariantIDVsNewBinaryIdDic.ContainsKey(oldBinaryId)) {
                var innerDict = binIdVsVariantIDVsNewBinaryIdDic[oldBinaryId] ?? new Dictionary<string, string>();
                if (!innerDict.ContainsKey(oldVariantId)) {
                    innerDict.Add(oldVariantId, newBinaryId);
                }
                binIdVsVariantIDVsNewBinaryIdDic[oldBinaryId] = innerDict;
            } else {
                binIdVsVariantIDVsNewBinaryIdDic.Add(oldBinaryId, new Dictionary<string, string> { { oldVariantId, newBinaryId } });
            }
        }

        /// <summary>
        /// Throws when the binary log row has no GUID or when the spec log already has one. The
        /// exception reaches Upgrade, which then rolls back everything.
        /// </summary>
        private static void addNewBinaryToSpecsLogTableUpdateData(Dictionary<string, string> specsLogIdVsNewBinaryIdDic,
            Dictionary<string, string> binLogIdVsNewBinaryIdDic, string specLogId, DataRow binLogRow) {
            var binLogId = binLogRow["LogID"]?.ToString() ?? "";
            if (!binLogIdVsNewBinaryIdDic.ContainsKey(binLogId)) throw new Exception("New binary ID not found in BinariesLog dictionary");
            var newBinaryID = binLogIdVsNewBinaryIdDic[binLogId];
            if (specsLogIdVsNewBinaryIdDic.ContainsKey(specLogId)) throw new Exception("SpecsLog ID is already in the dictionary");
            specsLogIdVsNewBinaryIdDic.Add(specLogId, newBinaryID);
        }

        /// <summary>
        /// Only the logging triggers are restored here; each flag must be a bool in State or the
        /// cast throws.
        /// </summary>
        protected void UpgradeCoreLast()
        {
            // Enable triggers 
            if ((bool)State["LoggingTriggersEnabled"])
            {
                DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Upgrade.4 EnableLoggingTriggers.sql");
            }

            if ((bool)State["BinaryLoggingTriggerEnabled"])
            {
                DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Upgrade.4 EnableBinaryLoggingTriggers.sql");
            }
        }
    }
}
