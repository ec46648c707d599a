/*
 * Looks up file names and extensions for binary ids in one SQL batch. The ids are inserted into a
 * table variable, which is left joined to Binaries and Specs, and the result fills a DataTable
 * that MissingFileNameContainer reads.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Renraro.Data;
using Lorviro;

namespace Renraro.ContentStore.Sync
{
    public class MissingFileNameBinaryIdLoader : IMissingFileNameBinaryIdLoader
    {
        private ISesInfo _sesInfo;

        public MissingFileNameBinaryIdLoader(ISesInfo sesInfo)
        {
            _sesInfo = sesInfo;
        }

        private string getSql(List<System.Guid> binaryIds)
        {
            const int partitionSize = 1000;     // to avoid query exception when using more than 1000 Guid in query

            var sqlBuilder = new SqlBuilder();
            sqlBuilder.AppendLine("DECLARE @BinaryIDTable table( BinaryID uniqueidentifier primary key clustered )");

            // Each pass writes one INSERT of up to partitionSize rows, so 2500 ids give three
            // statements of 1000, 1000 and 500 rows.
            for (int i = 0; i < binaryIds.Count; i += partitionSize)
            {
                sqlBuilder.AppendLine(
                    "INSERT INTO @BinaryIDTable VALUES " +
                    string.Join(",", binaryIds.Skip(i).Take(partitionSize).Select(g => $"('{g}')")));
            }

            sqlBuilder.AppendLine("");
            sqlBuilder.AppendLine("SELECT B.BinaryId, S.String as FileName, B.FileExtension");
            sqlBuilder.AppendLine("FROM @BinaryIDTable BT");
            // Ids with no Binaries row still return a row, with a null BinaryId, and each extra
            // Specs row for a binary adds another row.
            sqlBuilder.AppendLine("  LEFT JOIN Binaries B ON ( BT.BinaryID = B.BinaryID )");
            sqlBuilder.AppendLine("  LEFT JOIN Specs S ON ( BT.BinaryID = S.BinaryID )");

            return sqlBuilder.ToString();
        }

        public DataTable GetDataTableWithFileNames(List<System.Guid> binaryIds)
        {
            var missingNamesDataTable = new DataTable("BinaryIdsWithTheirNamesFileNames");

            if (binaryIds.Count > 0)
            {
                // Duplicates are removed first because the primary key on the table variable would
                // reject a repeated id. An empty list skips the query and returns a table with no
                // columns.
                string sql = getSql(binaryIds.Distinct().ToList());

                using (var dbUtils = new DbUtils(_sesInfo.ConnectionStringSettings))
                {
                    dbUtils.Fill(sql, missingNamesDataTable);
                }
            }

            return missingNamesDataTable;
        }
    }

}
