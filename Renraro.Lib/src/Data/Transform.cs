/*
 * Builds a DataTable describing a column collection, with one row per column holding its
 * zero-based position, name and .NET type name.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Linq;

namespace Renraro.Data {
    /// <summary>
    /// Provides functionality to transform database schemas, columns, and data into tabular descriptions.
    /// </summary>
    [Obsolete("Use methods from Renraro.Copy class instead."), EditorBrowsable(EditorBrowsableState.Never)]
    public static class Transform {
        #region DataColumns

        [Obsolete("Use Renraro.Copy.DataColumnsToDataTable instead."), EditorBrowsable(EditorBrowsableState.Never)]
        public static DataTable DataColumnsToDataTable(DataColumnCollection cols) {
            // The result table takes its name from the first column's owning table, so an empty
            // collection fails here before any row is added.
            DataTable t = new(cols[0].Table.TableName);
            t.Columns.Add("ColumnIndex", typeof(int));
            t.Columns.Add("ColumnName", typeof(string));
            t.Columns.Add("ColumnDataType", typeof(string));
            for (int i = 0; i < cols.Count; i++) {
                var r = t.NewRow();
                r["ColumnIndex"] = i;
                r["ColumnName"] = cols[i].ColumnName;
                // Type.ToString gives the full type name, so an int column is recorded as
                // System.Int32.
                r["ColumnDataType"] = cols[i].DataType.ToString();
                t.Rows.Add(r);
            }
            return t;
        }
        #endregion  // DataColumns

    } // end of Transform class
} // end of Data namespace
