/*
 * Fills in missing checksums for stored binaries, then converts the database to UTC time, with the
 * command timeout lifted for both steps and restored afterwards. IDs needing a checksum are read
 * once and processed in chunks. Each chunk's checksums are computed in memory and bulk-copied into
 * a helper table, which is merged into Binaries every tenth chunk. A finally block flushes the
 * rest and drops the table. The UTC step disables triggers, runs UTCConvertUtil, then re-enables
 * triggers according to flags in State.
 */
using Renraro;
using Renraro.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Lorviro.DBInstaller.Version4_7.Convert
{
    public class ConvertCore : DBSetupBase
    {
        public ConvertCore(IDictionary state)
            : base(state)
        { }

        private static string tempTableName = "TempBinaryCheckSums";

        /// <summary>
        /// IDs fetched per SELECT; it is also the unit for the every-tenth-chunk merge, so with 100
        /// rows the helper table is flushed every 1000 binaries.
        /// </summary>
        int binaryChunkSize = 100;
        /// <summary>
        /// Only binaries with VariantID 0, a checksum still 0, a non-zero size and at least one
        /// Specs row are listed; DISTINCT removes the duplicates the Specs join would produce.
        /// </summary>
        string binarySelectAllSql = @" ;WITH UniqueBinariesWithoutChecksum AS (
        SELECT DISTINCT b.BinaryID
        FROM Binaries b
            JOIN Specs s ON ( s.BinaryID = b.BinaryID )
        WHERE b.VariantID = 0 AND b.[CheckSum] = 0 AND b.Size > 0
    )
    SELECT ub.BinaryID FROM UniqueBinariesWithoutChecksum ub";

        string binarySelectChunkSql = @"SELECT b.BinaryID, b.Bytes FROM Binaries b WHERE b.BinaryID IN ({0})";
        /// <summary>
        /// Copies each staged checksum onto the Binaries row with the same BinaryID; Binaries rows
        /// that were not staged are left untouched.
        /// </summary>
        string binaryMigrateDataSql = @"
UPDATE b
    SET b.[CheckSum] = tmpB.[CheckSum]
FROM dbo.Binaries AS b
    INNER JOIN dbo." + tempTableName + @" AS tmpB
    ON b.BinaryID = tmpB.BinaryID";

        string binaryDeleteDataSql = @"Truncate table " + tempTableName;

        public override void Convert(Action<string> updateProgress)
        {
            // Saved so the finally block can restore the caller's timeout even if either step
            // throws.
            int oldCommandTimeout = DBU.CommandTimeout;
            DBU.CommandTimeout = 0;  // Command should run as long as it is needed

            try
            {
                updateBinaryChecksum(updateProgress);
                convertToUtc(updateProgress);
            }
            finally
            {
                DBU.CommandTimeout = oldCommandTimeout;
            }
        }

        private void updateBinaryChecksum(Action<string> updateProgress)
        {
            ConvertConstants.OutputHeader(updateProgress, TAB, "Updating Binary checksums");

            updateProgress?.Invoke(TAB + TAB + "Initializing data");

            var binaryIdTable = new DataTable();
            DBU.Fill(binarySelectAllSql, binaryIdTable);

            var binaryCount = binaryIdTable.Rows.Count;

            if (binaryCount > 0)
            {

                updateProgress?.Invoke($"{TAB}{TAB}Data found - Starting calculation (Chunk size {binaryChunkSize} / Total count {binaryCount})");

                // Ceiling division: 250 IDs give (249 / 100) + 1 = 3 chunks; the value is only
                // shown in progress text and does not stop the loop.
                var chunks = ((binaryCount - 1) / binaryChunkSize) + 1;
                var chunkId = 1;

                var data = new DataTable();
                var importData = new DataTable("ImportData");
                importData.Columns.Add("BinaryID");
                importData.Columns.Add("CheckSum");

                createBinaryTempTable();
                try
                {
                    do
                    {
                        data.Clear();
                        // Takes the chunkId-th slice of the ID list; chunk 3, for example, skips
                        // 200 rows and takes up to 100.
                        var chunk = binaryIdTable.Rows.Cast<DataRow>().Skip((chunkId - 1) * binaryChunkSize).Take(binaryChunkSize).ToList();
                        // Past the last slice nothing is fetched and data stays cleared, so
                        // continue jumps to the while test, which then ends the loop.
                        if (chunk.Count == 0) continue;

                        updateProgress?.Invoke($"{TAB}{TAB}{TAB}Chunk ({chunkId}/{chunks})");

                        string chunkSql = string.Format(binarySelectChunkSql, string.Join(",", chunk.Select(r => "'" + r.ItemArray[0]?.ToString() + "'")));
                        DBU.Fill(chunkSql, data);

                        if (data.Rows.Count == 0) continue;

                        foreach (DataRow row in data.Rows)
                        {
                            DataRow c = importData.NewRow();

                            c["BinaryID"] = row["BinaryID"]?.ToString() ?? "";
                            var value = (byte[])row["Bytes"];

                            c["CheckSum"] = ByteArrayUtils.GetSqlServerBinaryChecksum(value);

                            importData.Rows.Add(c);
                        }
                        // Each chunk is bulk-copied straight away and importData is cleared, so
                        // memory holds at most one chunk of checksums.
                        pushDataToTempTable(importData);

                        // Every tenth chunk the staged rows are merged into Binaries and the
                        // helper table is truncated; chunkId starts at 1, so the first merge
                        // follows chunk 10.
                        if (chunkId > 0 && chunkId % 10 == 0)
                        {
                            updateProgress?.Invoke($"{TAB}{TAB}{TAB}{TAB}Moving calculated data to database");

                            pushTempTableToBinaries();
                        }

                        chunkId++;
                    } while (data.Rows.Count != 0);
                }
                finally
                {
                    // Runs on success or failure: any unpushed rows are sent, the remaining staged
                    // checksums are merged, and the helper table is removed.
                    updateProgress?.Invoke($"{TAB}{TAB}Moving calculated data to database");

                    pushDataToTempTable(importData);
                    pushTempTableToBinaries();
                    dropTempTable();
                }

                updateProgress?.Invoke($"{TAB}{TAB}Binary checksum update completed");
            }
            else
                updateProgress?.Invoke($"{TAB}{TAB}No binary data needed to be updated");
        }

        private void pushDataToTempTable(DataTable data)
        {
            // insertToDBTempTable uses the table name as the bulk-copy destination, so it must be
            // set first; clearing afterwards lets the same DataTable be reused.
            data.TableName = tempTableName;
            insertToDBTempTable(data);
            data.Clear();
        }

        private void pushTempTableToBinaries()
        {
            DBU.ExecuteNonQuery(binaryMigrateDataSql);
            DBU.ExecuteNonQuery(binaryDeleteDataSql);
        }


        /// <summary>
        /// Bulk-copies the rows inside a ReadCommitted transaction obtained from DBU, sending
        /// batchSize rows per batch, then commits.
        /// </summary>
        private void insertToDBTempTable(DataTable importData, int batchSize = 2500)
        {
            SqlTransaction trans = (SqlTransaction)DBU.OpenConnection(IsolationLevel.ReadCommitted);
            using (SqlBulkCopy bulk = new SqlBulkCopy(trans.Connection, SqlBulkCopyOptions.Default, trans))
            {
                mapBulkColumns(bulk);
                bulk.DestinationTableName = importData.TableName;
                bulk.BatchSize = batchSize;
                bulk.WriteToServer(importData);
            }
            DBU.Commit();
        }


        private static void mapBulkColumns(SqlBulkCopy bulk)
        {
            SqlBulkCopyColumnMappingCollection mapping = bulk.ColumnMappings;
            mapping.Add("BinaryID", "BinaryID");
            mapping.Add("CheckSum", "CheckSum");
        }

        private void createBinaryTempTable()
        {
            // Dropping first keeps CREATE from failing when a helper table survives from an
            // earlier run.
            dropTempTable();

            string createSql = @"CREATE TABLE " + tempTableName + " ( "
                    + @"BinaryID nvarchar(100), "
                    + @"[CheckSum] int )";
            DBU.ExecuteNonQuery(createSql);
        }

        private void dropTempTable()
        {
            string dropSql = @"               
                IF OBJECT_ID( 'dbo." + tempTableName + @"' ) IS NOT NULL
                    DROP TABLE " + tempTableName + @";
            ";
            DBU.ExecuteNonQuery(dropSql);
        }

        private void convertToUtc(Action<string> updateProgress)
        {
            ConvertConstants.OutputHeader(updateProgress, TAB, "Converting database to UTC-Time");

            updateProgress?.Invoke(TAB + "Disabling necessary triggers");

            DBU.ExecuteNonQueryRessource("DBInstallerBefore5_2.Version4_7.Convert.1A UTCDisableTriggers.sql");

            // Progress messages from the conversion get one extra tab so they nest under this
            // step's header.
            UTCConvertUtil cc = new UTCConvertUtil(DBU, (s) => updateProgress?.Invoke(TAB + s));

            cc.DoConvert();

            updateProgress?.Invoke(TAB + "Reenabling triggers");

            //the query is built in a way that it reenables the trigger if it was enabled before
            //otherwise the trigger stays disabled (just like it was before)
            var triggerSql = Do.GetRessource("DBInstallerBefore5_2.Version4_7.Convert.1B UTCEnableTriggers.sql");
            // Each flag must be present in State and be a boolean, otherwise the cast throws; true
            // becomes 1 and false becomes 0 in the script.
            triggerSql = triggerSql.Replace("#ReenableItemAndSpecsLogTriggers#", (bool)State["LoggingTriggersEnabled"] == true ? "1" : "0");
            triggerSql = triggerSql.Replace("#ReenableBinaryLogTrigger#", (bool)State["BinaryLoggingTriggerEnabled"] == true ? "1" : "0");
            DBU.ExecuteNonQuery(triggerSql);

            updateProgress?.Invoke(TAB + "Completed converting database to UTC-Time");
            updateProgress?.Invoke("");
        }
    }
}
