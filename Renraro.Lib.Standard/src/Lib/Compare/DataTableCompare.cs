/*
 * Asserts that two DataTables hold the same schema and data by throwing an exception with a
 * readable message at the first difference. ThrowIfNotEqual checks the column count, then each
 * column pair by position, then the row count, then every cell in row-major order. The private
 * helpers only format names, types and values for those messages. Two tables with no columns and
 * no rows pass.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Renraro.Lib.Compare
{
    public static class DataTableCompare
    {
        public enum OutputKind { NameAndType, NameOnly }

        public static void ThrowIfNotEqual(DataTable actual, DataTable expected)
        {
            // The columns are copied into lists only to format the error messages; the comparisons
            // below index the tables directly.
            var expectedColumns = expected.Columns.Cast<DataColumn>().ToList();
            var actualColumns = actual.Columns.Cast<DataColumn>().ToList();

            var expectedColumnCount = expectedColumns.Count;
            var actualColumnCount = actualColumns.Count;
            if (expectedColumnCount != actualColumnCount)
            {
                throw new Exception($"Expected contains {expectedColumnCount} columns while actual contains {actualColumnCount}.\r\nExpected Columns: {outputColumns(expectedColumns, OutputKind.NameOnly)}\r\nActual Columns  : {outputColumns(actualColumns, OutputKind.NameOnly)}");
            }

            // Columns are matched by position, not by name, so the same columns in a different
            // order fail at the first moved column.
            for (var i = 0; i < expected.Columns.Count; i++)
            {
                var expectedColumn = expected.Columns[i];
                var actualColumn = actual.Columns[i];
                if (!areEqual(expectedColumn, actualColumn))
                {
                    throw new Exception(
                        $"Expected column no {i} is not equal to same positioned column in actual.\r\nExpected Columns: {outputColumns(expectedColumns, OutputKind.NameOnly)}\r\nActual Columns  : {outputColumns(actualColumns, OutputKind.NameOnly)}");
                }
            }

            var expectedRows = expected.Rows.Cast<DataRow>().ToList();
            var actualRows = actual.Rows.Cast<DataRow>().ToList();

            var expectedRowsCount = expectedRows.Count;
            var actualRowsCount = actualRows.Count;

            if (expectedRowsCount != actualRowsCount)
            {
                throw new Exception($"Expected contains {expectedRowsCount} rows while actual contains {actualRowsCount}.");
            }

            for (var rowIndex = 0; rowIndex < expected.Rows.Count; rowIndex++)
            {
                for (var colIndex = 0; colIndex < expected.Columns.Count; colIndex++)
                {
                    var expectedValue = expected.Rows[rowIndex][colIndex];
                    var actualValue = actual.Rows[rowIndex][colIndex];

                    // object.Equals compares the boxed values, so both cells must match in type
                    // and value. Two DBNull cells compare equal because DBNull.Value is a single
                    // instance.
                    if (!object.Equals(expectedValue, actualValue))
                    {
                        throw new Exception($"In row {rowIndex} column {outputColumn(expected.Columns[colIndex], OutputKind.NameAndType)} the values are not equal.\r\nExpected: {outputValue(expectedValue)}\r\nActual  : {outputValue(actualValue)}");
                    }
                }
            }
        }

        private static object outputValue(object value)
        {
            // For example, 5 gives "5 (System.Int32)", while null gives " (null)" with a leading
            // space.
            var type = $"({((value != null) ? value.GetType().ToString() : "null")})";
            var result = $"{value} {type}";
            return result;
        }

        private static bool areEqual(DataColumn expectedColumn, DataColumn actualColumn)
        {
            // Names are compared ignoring case, so "Id" matches "ID", but DataType must be exactly
            // the same Type.
            var result =
                string.Equals(expectedColumn.ColumnName, actualColumn.ColumnName, StringComparison.OrdinalIgnoreCase) &&
                (expectedColumn.DataType == actualColumn.DataType);

            return result;
        }

        /// <summary>
        /// Joins the entries with ", ", for example "Id (System.Int32), Name (System.String)" in
        /// NameAndType mode.
        /// </summary>
        public static string outputColumns(List<DataColumn> columns, OutputKind ouputKind = OutputKind.NameAndType)
        {
            var result = string.Join(", ", columns.Select(c => outputColumn(c, ouputKind)));
            return result;
        }

        private static string outputColumn(DataColumn c, OutputKind ouputKind = OutputKind.NameAndType)
        {
            // NameOnly yields just the column name; NameAndType appends the type in parentheses
            // after a space.
            var cCollection = new List<string> { c.ColumnName };
            if (ouputKind == OutputKind.NameAndType)
            {
                cCollection.Add($"({c.DataType.ToString()})");
            }

            var result = string.Join(" ", cCollection);
            return result;
        }

    }
}
