/*
 * Converts DataSets to and from XML strings with the schema embedded, and gathers every result set
 * of a data reader into one DataSet.
 */
using System.Data;
using System.IO;
using System.Text;
using System.Xml;

namespace Renraro.Utils
{
    public static class DataSetUtils
    {
        public static string Serialize(DataSet ds)
        {
            if (ds == null)
            {
                return null;
            }

            var str = "";
            using (var ms = new MemoryStream())
            {
                // WriteSchema and ReadSchema in Deserialize form a pair: the column types travel
                // with the data, so a round trip restores them.
                ds.WriteXml(ms, XmlWriteMode.WriteSchema);
                str = Encoding.UTF8.GetString(ms.ToArray());
            }

            return str;
        }

        public static DataSet Deserialize(string serializedDataSet)
        {
            // A null or empty string gives null, which mirrors Serialize on a null DataSet.
            if (string.IsNullOrEmpty(serializedDataSet))
            {
                return null;
            }

            var ds = new DataSet("DataSet");
            using (var reader = XmlReader.Create(new StringReader(serializedDataSet)))
            {
                ds.ReadXml(reader, XmlReadMode.ReadSchema);
            }

            return ds;
        }

        /// <summary>
        /// Loads the DataReader into a new data set
        /// Reads clause by clause (if there are multiple tables in the same datareader
        /// </summary>
        /// <param name="dataReader">The data reader.</param>
        /// <returns></returns>
        public static DataSet LoadFromDataReader(IDataReader dataReader)
        {
            if (dataReader == null || dataReader.IsClosed) { return null; }

            var dataSet = new DataSet();

            // DataTable.Load reads one result set, moves the reader to the next one, and closes
            // the reader after the last. IsClosed therefore ends the loop, with one table per
            // result set. A reader that is already closed on entry returns null.
            do
            {
                DataTable dataTable = new DataTable();
                dataTable.Load(dataReader);
                dataSet.Tables.Add(dataTable);
            } while (dataReader.IsClosed == false);

            return dataSet;
        }
    }
}
