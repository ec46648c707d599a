using Renraro.Lib.Exceptions;
using NativeExcel;
using NativeExcel.Core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Renraro.IO
{
    /// <summary>
    /// Builds one DataTable from the selected sheets. Header names come from the header range and
    /// typed values from the data range.
    /// </summary>
    public class PExcel2Range
    {
        /// <summary>
        /// Container of Value and DisplayValue columns
        /// </summary>
        private class RangeCells
        {
            bool isVertical = false;
            NativeExcel.IRange cells;

            public readonly int ColumnsCount;
            public readonly int RowsCount;

            public RangeCells(CellRange dataRange, bool isVertical = false)
            {
                this.cells = dataRange;
                this.isVertical = isVertical;
                // In vertical mode, sheet rows become table columns and sheet columns become table
                // rows, so callers always work in table order.
                this.ColumnsCount = isVertical ? dataRange.RowsCount : dataRange.ColumnsCount;
                this.RowsCount = isVertical ? dataRange.ColumnsCount : dataRange.RowsCount;
            }

            public object GetCellValue(int row, int col)
            {
                // Indices here start at 0, while the range indexer starts at 1.
                if (isVertical)
                    return cells[col + 1, row + 1].Value;
                else
                    return cells[row + 1, col + 1].Value;
            }
            public object GetCellDisplayValue(int row, int col)
            {
                if (isVertical)
                    return cells[col + 1, row + 1].DisplayValue;
                return cells[row + 1, col + 1].DisplayValue;
            }
        }

        private readonly PExcel2Options excelOptions;
        public PExcel2Range(PExcel2Options excelOptions)
        {
            this.excelOptions = excelOptions;
        }

        /// <summary>
        /// Reads the data from the Excel workbook and returns it as a DataTable
        /// </summary>
        /// <param name="workBook">Workbook to read the data from</param>
        /// <returns>A DataTable containing the data from the workbook</returns>
        public DataTable GetDataTableFromRange(NativeExcel.IWorkbook workBook)
        {
            ArgumentValidation.ThrowIfNull(workBook, "workBook");

            List<IWorksheet> sheets = getSheetsFromWorkBook(workBook);

            var ds = new DataSet("Data");
            DataTable dataTable = ds.Tables.Add("Data");

            for (int i = 0; i < sheets.Count; i++)
            {
                IWorksheet sheet = sheets[i];
                // The first sheet fills the table owned by the DataSet. Later sheets are built
                // separately and merged in.
                DataTable table = (i == 0) ? dataTable : new DataTable("Data");

                var coordinates = new PExcel2RangeCoordinates(sheet, excelOptions);
                // Order matters here. OrderDataRangeCoordinates moves the coordinates to the data
                // section in place, so the header range must be taken first, and the data call
                // must happen only once per instance.
                var columnRange = getCellRange(sheet, coordinates.OrderRangeCoordinates());
                var rowRange = getCellRange(sheet, coordinates.OrderDataRangeCoordinates());

                // Columns must exist before they are typed. Typing must happen before rows are
                // added, because a DataColumn's DataType cannot change once it holds data.
                addColumns(columnRange, table);
                typeColumnsFromDataRows(rowRange, table);
                if (i > 0)
                    alignColumnTypes(dataTable, table);
                addDataRows(rowRange, table);

                if (i > 0)
                {
                    // Merge matches columns by name. A name not yet present is added as a new
                    // column, and its cells stay null for rows from earlier sheets.
                    dataTable.Merge(table);
                }
            }

            return dataTable;
        }

        private static void alignColumnTypes(DataTable target, DataTable source)
        {
            foreach (DataColumn col in source.Columns)
            {
                DataColumn existing = target.Columns[col.ColumnName];
                if (existing == null || existing.DataType == col.DataType)
                    continue;
                bool numeric = (existing.DataType == typeof(long) || existing.DataType == typeof(double))
                    && (col.DataType == typeof(long) || col.DataType == typeof(double));
                Type type = numeric ? typeof(double) : typeof(string);
                col.DataType = type;
                if (existing.DataType != type)
                    changeColumnType(target, existing, type);
            }
        }

        private static void changeColumnType(DataTable table, DataColumn col, Type type)
        {
            string name = col.ColumnName;
            int ordinal = col.Ordinal;
            var newCol = new DataColumn(Guid.NewGuid().ToString("N"), type);
            table.Columns.Add(newCol);
            foreach (DataRow row in table.Rows)
                row[newCol] = row.IsNull(col) ? (object)DBNull.Value : Convert.ChangeType(row[col], type);
            table.Columns.Remove(col);
            newCol.ColumnName = name;
            newCol.SetOrdinal(ordinal);
        }

        /// <summary>
        /// Read Column based on reading direction - Horizontal or Vertical
        /// </summary>
        /// <param name="columnsHeaderRange">Where the columns are read from</param>
        /// <param name="dataTable">where to put the columns</param>
        private void addColumns(CellRange columnsHeaderRange, DataTable dataTable)
        {
            if (columnsHeaderRange == null)
                return;

            // A single header cell uses its display text, or MissingColumnMessage when blank, as
            // createColumns does. Several cells use their raw values through createColumns.
            if (columnsHeaderRange.CellsCount == 1)
            {
                var colValue = columnsHeaderRange.DisplayValue.ToString();
                dataTable.Columns.Add(!string.IsNullOrWhiteSpace(colValue) ? colValue : PExcel2Options.MissingColumnMessage);
                return;
            }

            var range = new RangeCells(columnsHeaderRange, excelOptions.Columns.IsVerticalyOriented);
            var columns = createColumns(range);

            dataTable.Columns.AddRange(columns);
        }

        /// <summary>
        /// Collects and returns the combined header names
        /// in case of multiple rows - merge name separating  by space
        /// so for a 1 2 3 ( first row ) and 3 4 5 (second row) will result in 1 3, 2 4 and 3 5
        /// </summary>
        /// <param name="cellRange"></param>
        /// <returns></returns>
        private DataColumn[] createColumns(RangeCells cellRange)
        {
            int nCols = cellRange.ColumnsCount;
            int duplicateSuffix = 1;
            DataColumn[] columns = new DataColumn[nCols];
            for (int k = 0; k < nCols; k++)
            {
                // Create Initial colulmnname
                string columnName = createColumnName(cellRange, k);

                // Validate and remedy ColumnName to avoid duplicates
                string validateName = columnName;
                // Repeated names get a suffix from a counter shared by all columns. Headers A, A,
                // B, B become A, A_1, B, B_2.
                while (columns.Any(x => x != null && x.ColumnName == columnName))
                    columnName = string.Format("{0}_{1}", validateName, duplicateSuffix++);

                columns[k] = new DataColumn(columnName);

            }
            return columns;
        }
        private string createColumnName(RangeCells cellRange, int k)
        {
            string colValue = "";
            for (int row = 0; row < cellRange.RowsCount; row++)
            {
                string value = cellRange.GetCellValue(row, k)?.ToString() ?? "";
                if (string.IsNullOrEmpty(value))
                    value = PExcel2Options.MissingColumnMessage;

                // Header rows are joined top to bottom with single spaces.
                colValue = (row == 0) ? value : colValue + " " + value;
            }
            return colValue;
        }

        /// <summary>
        /// Defines column data type based on values from the column
        /// </summary>
        /// <param name="dataRange"></param>
        /// <param name="dataTable"></param>
        private void typeColumnsFromDataRows(CellRange dataRange, DataTable dataTable)
        {
            // Without a data range, every column becomes string.
            if (dataRange == null)
            {
                foreach (DataColumn col in dataTable.Columns)
                    col.DataType = typeof(string);
                return;
            }

            var range = new RangeCells(dataRange, excelOptions.Columns.IsVerticalyOriented);

            for (int k = 0; k < range.ColumnsCount; k++)
            {
                DataColumn col = dataTable.Columns[k];
                Type type = null;
                if (range.RowsCount == 0)
                {
                    col.DataType = typeof(string);
                    continue;
                }

                for (int row = 0; row < range.RowsCount; row++)
                {
                    object value = range.GetCellValue(row, k);
                    if (value != null)
                    {
                        // Types widen as values are read. Long followed by double gives double.
                        // Any mix with DateTime or text gives string, which ends the scan early.
                        type = getNewType(value, type);
                        if (type == typeof(string))
                        {
                            break;
                        }
                    }
                }

                // A column with only empty cells falls back to string.
                col.DataType = type != null ? type : typeof(string);
            }
        }

        /// <summary>
        /// Based on the previous and the new type, determines the new type
        /// </summary>
        /// <param name="value"></param>
        /// <param name="currentType"></param>
        /// <returns>The most high-order type.</returns>
        private Type getNewType(object value, Type currentType)
        {
            // For example, 5, 2.5, 7 gives long, then double, then double. 5 followed by a date
            // gives string.
            if (isInteger(value))
            {
                if (currentType == typeof(double))
                {
                    return currentType;
                }

                if ((currentType == null) || (currentType == typeof(long)))
                {
                    return typeof(long);
                }
                return typeof(string);
            }

            if (isFloatingPoint(value))
            {
                if (currentType == typeof(long))
                {
                    return typeof(double);
                }
                if ((currentType == null) || (currentType == typeof(double)))
                {
                    return typeof(double);
                }
                return typeof(string);
            }

            if ((value is DateTime))
            {
                if ((currentType == null) || (currentType == typeof(DateTime)))
                {
                    return typeof(DateTime);
                }
                return typeof(string);
            }

            return typeof(string);
        }
        private static bool isInteger(object value)
        {
            if (value == null)
                return false;

            // Only boxed numeric values count here, so text such as "5" is treated as string.
            if (value is byte || value is sbyte
                || value is int || value is uint
                || value is short || value is ushort
                || value is long || value is ulong)
                return true;
            return false;
        }
        private static bool isFloatingPoint(object value)
        {
            if (value == null)
                return false;

            if (value is float || value is double || value is decimal)
                return true;
            return false;
        }

        /// <summary>
        /// Reads and joins the data values from the columns to column
        /// </summary>
        /// <param name="dataRange">Data cells to read values from</param>
        /// <param name="dataTable">Table on which to operate</param>

        private void addDataRows(CellRange dataRange, DataTable dataTable)
        {
            if (dataRange == null)
                return;

            var range = new RangeCells(dataRange, excelOptions.Columns.IsVerticalyOriented);
            for (int row = 0; row < range.RowsCount; row++)
            {
                var rows = new object[range.ColumnsCount];
                for (int k = 0; k < range.ColumnsCount; k++)
                {
                    rows[k] = range.GetCellValue(row, k);
                }
                // Values map to columns by position, so the data range must not be wider than the
                // header.
                dataTable.Rows.Add(rows);
            }
        }

        /// <summary>
        /// Set a list of Sheets based on configuration options
        /// </summary>
        /// <param name="workBook">A collection of sheets to pick from</param>
        /// <returns>List of sheets, selected to read data from</returns>
        private List<IWorksheet> getSheetsFromWorkBook(NativeExcel.IWorkbook workBook)
        {
            var workSheetList = new List<IWorksheet>();
            IWorksheets workSheets = workBook.Worksheets;

            string sheetOptions = excelOptions.Sheets;
            // "*" reads every sheet. "start:count" or "start:*" reads a run of sheets. Anything
            // else is a comma list of names or numbers.
            bool allSheets = excelOptions.Sheets == "*";
            if (allSheets)
            {
                workSheetList.AddRange(workSheets.Cast<IWorksheet>());
            }
            else if (excelOptions.Sheets.Contains(":"))
            {
                string[] splitSelection = excelOptions.Sheets.Split(':');

                int start = int.Parse(splitSelection[0]);
                if (start > workSheets.Count)
                {
                    throw new PUserException("The Sheet selection in a configuration context has wrong index.");
                }
                // The end is start plus count and the loop includes it. So "2:1" reads sheets 2
                // and 3, and "2:*" reads from sheet 2 to the last one.
                int end = splitSelection[1] == "*" ? workSheets.Count : int.Parse(splitSelection[1]) + start;
                if (end - 1 > workSheets.Count)
                {
                    throw new PUserException("The Sheet selection in a configuration context has wrong index.");
                }
                for (int j = start; j <= end; j++)
                {
                    workSheetList.Add(workSheets[j]);
                }
            }
            else
            {
                foreach (string splitSheet in sheetOptions.Split(','))
                {
                    addSheetToList(workSheets, splitSheet, workSheetList);
                }
            }

            return workSheetList;
        }
        private void addSheetToList(IWorksheets worksheets, string sheetValue, List<IWorksheet> workSheetList)
        {
            int sheetIndex = PExcel2Options.ParseNumber(sheetValue, out bool isNumber);

            // A numeric value picks the sheet by index, and any other value picks it by name.
            IWorksheet worksheet = isNumber ? worksheets[sheetIndex] : worksheets[sheetValue];

            // A null result is reported as a user error that names the value.
            if (worksheet == null)
            {
                throw new PUserException("Sheet not found with value: " + sheetValue);
            }
            workSheetList.Add(worksheet);
        }

        /// <summary>
        /// Defines a Range in a Sheet, between given cordinates
        /// </summary>
        /// <param name="sheet"></param>
        /// <param name="rangeCoordinates"></param>
        /// <returns></returns>
        private CellRange getCellRange(IWorksheet sheet, PExcel2RangeCoordinates rangeCoordinates)
        {
            var usedRange = sheet.UsedRange;
            // Returns null for an empty sheet or for reversed coordinates. Callers then skip
            // columns or rows and fall back to string types.
            if (usedRange.Columns.Count < 1)
            {
                return null;
            }
            if ((rangeCoordinates.SecondX < rangeCoordinates.FirstX) || (rangeCoordinates.SecondY < rangeCoordinates.FirstY))
            {
                return null;
            }

            // The arguments are first row, first column, last row, last column.
            var range = sheet.Range[rangeCoordinates.FirstX, rangeCoordinates.FirstY, rangeCoordinates.SecondX, rangeCoordinates.SecondY];
            return ((CellRange)range);
        }
    }
}
