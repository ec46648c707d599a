/*
 * Finds the largest Int32 value in one named DataTable column and returns Int32.MinValue when
 * there are no rows or no non-null values. Max walks the rows itself. MaxAlternative lets a
 * temporary computed column evaluate a Max expression and then drops that column again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Renraro.Data {
    public sealed class Aggregate {
        private Aggregate() { }

        public static int Max(DataTable table, String columnName) {
            int max = Int32.MinValue;
            DataColumn column = table.Columns[columnName];
            foreach (DataRow row in table.Rows) {
                // Every non-null cell is cast straight to Int32, so the column must hold boxed
                // Int32 values or the cast throws.
                if (row[column] != null && row[column] != DBNull.Value) max = Math.Max(max, (Int32)row[column]);
            }
            return max;
        }

        public static int MaxAlternative(DataTable table, String columnName) {
            if (table.Rows.Count == 0) return Int32.MinValue;
            DataColumn max = table.Columns.Add("Renraro_AggregateMax", typeof(Int32));
            try {
                // Backslashes and closing brackets are escaped so that a name such as a]b stays
                // inside the brackets of the expression.
                max.Expression = "Max([" + columnName.Replace("\\", "\\\\").Replace("]", "\\]") + "])";
                object maxValue = table.Rows[0][max];
                return maxValue == DBNull.Value ? Int32.MinValue : (Int32)maxValue;
            } finally {
                // Runs even when the expression or the cast throws, so the caller's table always
                // gets its original columns back.
                table.Columns.Remove(max);
            }
        }
    }
}
