/*
 * Converts between Excel worksheets and DataTables. Import opens a worksheet through
 * PExcelFactory, names the columns and infers one .NET type per column from its cells before
 * copying the non-empty rows. The types are fixed first because a DataColumn's DataType cannot
 * change once the column holds data. Export picks .xls or .xlsx from the file extension and
 * rejects tables that reach Excel's row, column or cell-length limits. It then writes the table
 * below an optional title row with a styled header, doubling leading apostrophes only while the
 * worksheet reads the table.
 */
using System.Data;
using System.IO;
using System.Linq;
using NativeExcel;
using System.Collections.Generic;
using Renraro.Utils;

namespace Renraro.IO
{
    public class PExcel
    {
        private enum QuoteOperation
        {
            Add,
            Remove
        }

        /// <summary>
        /// Excel's sheet and cell size limits, checked by validateDataForExcelLimits before any
        /// workbook is built.
        /// </summary>
        private const int EXCEL_TOTAL_NUMBER_OF_ROWS = 1048576;
        private const int EXCEL_TOTAL_NUMBER_OF_COLUMNS = 16384;
        private const int EXCEL_TOTAL_NUMBER_OF_CHARS_PER_CELL = 32767;
        private const int EXCEL_TOTAL_NUMBER_OF_LINE_FEEDS_PER_CELL = 253;

        /// <summary>
        /// Data rows start at FirstDataRowNumber and names come from HeaderRowNumber, so the two
        /// are independent; for example, header 3 and data from 5 skips row 4.
        /// </summary>
        public static DataTable Import(string fromFilePath, PExcelOptions excelOptions = null, Stream fileStream = null)
        {
            if (excelOptions == null)
            {
                excelOptions = new PExcelOptions();
            }

            IWorksheet sheet = PExcelFactory.GetWorksheet(fromFilePath, fileStream);
            DataTable table = new DataTable();
            if (!string.IsNullOrEmpty(sheet.Name))
            {
                table.TableName = sheet.Name;
            }

            int rowStart = excelOptions.FirstDataRowNumber;
            // Columns must exist first, because the type pass addresses them by index col - 1, and
            // the types must be set before the data pass adds rows.
            addColumnNames(excelOptions, sheet, table);
            figureTheDataTypeOfEachColumn(sheet, table, rowStart);
            addTheDataFromTheSpreadsheetIntoTheDataTable(sheet, table, rowStart);
            
            // Marks every added row Unchanged, so the returned table reports no pending changes.
            table.AcceptChanges();
            return table;
        }

        /// <summary>
        /// Opening the worksheet is the test: any exception thrown while opening yields false.
        /// </summary>
        public static bool IsExcelFile(string filePath, Stream fileStream = null)
        {
            try
            {
                PExcelFactory.GetWorksheet(filePath, fileStream);
                return true;
            }
            catch (System.Exception)
            {
            }
            return false;
        }

        public static bool IsExcelFile(Stream stream)
        {
            try
            {
                PExcelFactory.GetWorksheet(stream);
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        private static void addColumnNames(PExcelOptions excelOptions, IWorksheet sheet, DataTable table)
        {
            // Columns run from 1 to the used range's column count; when HeaderRowNumber is below
            // 1, they are named Col1, Col2 and so on.
            for (int col = 1; col <= sheet.UsedRange.Columns.Count; col++)
            {
                if (excelOptions.HeaderRowNumber >= 1)
                {
                    var column = (sheet.Cells[excelOptions.HeaderRowNumber, col].Value?.ToString() ?? "");
                    // A blank header cell or a name already added stops the import with
                    // PDeveloperException, naming the 1-based column position.
                    if (string.IsNullOrEmpty(column))
                    {
                        throw new PDeveloperException(string.Format("Empty column name detected at position {0}", col));
                    }
                    if (table.Columns.Contains(column))
                    {
                        throw new PDeveloperException(string.Format("Duplicate column '{0}' detected at position {1}", column, col));
                    }
                    table.Columns.Add(column);
                }
                else
                {
                    table.Columns.Add("Col" + col.ToString());
                }
            }
        }

        private static void figureTheDataTypeOfEachColumn(IWorksheet sheet, DataTable table, int rowStart)
        {
            // For each column, the data rows are scanned top to bottom and each cell is folded
            // into currentType through GetType. The first typed cell sets the type, any later
            // disagreement turns it into string, and a string result ends the scan early because
            // nothing can change it back. Example: 1, 2.5 and an empty cell give double; a date
            // followed by a number gives string; a column with only empty cells gives object.
            for (int col = 1; col <= sheet.UsedRange.Columns.Count; col++)
            {

                System.Type currentType = null;

                // Check the type of the values in this column
                for (int row = rowStart; row <= sheet.UsedRange.Rows.Count; row++)
                {
                    IRange cell = sheet.Cells[row, col];

                    System.Type type = PExcel.GetType(currentType, cell.Value);
                    if (type != null)
                    {
                        if (currentType == null)
                        {
                            currentType = type;
                        }
                        else if (type != currentType)
                        {
                            currentType = typeof(string);
                        }
                        if (currentType == typeof(string))
                        {
                            break;
                        }
                    }
                }
                if (currentType == null)
                {
                    currentType = typeof(object);
                }
                // Sheet columns are 1-based, while DataTable columns are 0-based.
                table.Columns[col - 1].DataType = currentType;
            }
        }

        private static void addTheDataFromTheSpreadsheetIntoTheDataTable(IWorksheet sheet, DataTable table, int rowStart)
        {
            // Rows above rowStart, including the header row, are skipped; a cell that is null or
            // renders as empty text stays DBNull.
            for (int row = rowStart; row <= sheet.UsedRange.Rows.Count; row++)
            {
                bool emptyRow = true;
                DataRow dataRow = table.NewRow();
                for (int col = 1; col <= sheet.UsedRange.Columns.Count; col++)
                {
                    IRange cell = sheet.Cells[row, col];
                    if (cell.Value != null)
                    {
                        string cellValue = (cell.Value?.ToString() ?? "");
                        if (cellValue != "")
                        {
                            // A string column gets the cell's text passed through
                            // NormalizeLineEndings, which also covers numbers or dates in a column
                            // that fell back to string; other columns keep the raw cell value.
                            if (table.Columns[col - 1].DataType == typeof(string))
                            {
                                dataRow[col - 1] = cellValue.NormalizeLineEndings();
                            }
                            else
                            {
                                dataRow[col - 1] = cell.Value;
                            }

                            emptyRow = false;
                        }
                    }
                }
                // A row whose cells are all empty is dropped, so a table row index can be lower
                // than the matching sheet row number.
                if (!emptyRow)
                {
                    table.Rows.Add(dataRow);
                }
            }
        }
        
        /// <summary>
        /// Folds one cell value into the type inferred so far, returning null for an empty cell to
        /// mean no information. An int, double or float starts a double column and a DateTime
        /// starts a DateTime column. An int inside a double column keeps double. Every other
        /// combination returns string, for example a bool, a float after a double, or a number
        /// after a DateTime.
        /// </summary>
        internal static System.Type GetType(System.Type currentType, object value)
        {
            // If this is a variant type, we want to leave it as string
            if (currentType == typeof(string))
            {
                return currentType;
            }

            if (value == null || (value?.ToString() ?? "") == "")
            {
                return null;
            }

            // This is fine, just return the current type
            System.Type valueType = value.GetType();
            if (valueType == currentType)
            {
                return currentType;
            }

            if (currentType == null)
            {
                if (valueType == typeof(int) || valueType == typeof(double) || valueType == typeof(float))
                {
                    return typeof(double);
                }
                else if (valueType == typeof(System.DateTime))
                {
                    return typeof(System.DateTime);
                }
            }
            else if (currentType == typeof(double) && valueType == typeof(int))
            {
                return currentType;
            }

            return typeof(string);
        }

        public static void Export(string toFilePath, DataTable table, PExcelOptions excelOptions = null)
        {
            using var stream = new MemoryStream();

            // The workbook is built in memory and written in one call, so an export that throws
            // writes nothing to toFilePath.
            ExportByFileFormat(table, toFilePath, stream, excelOptions);
            File.WriteAllBytes(toFilePath, stream.ToArray());
        }

        public static void ExportByFileFormat(DataTable table, string toFilePath, Stream stream, PExcelOptions excelOptions = null)
        {
            // The extension is compared without its dot and ignoring case, so Report.XLSX selects
            // the OpenXML workbook; no extension or any other extension throws
            // PDeveloperException.
            var ext = Path.GetExtension(toFilePath).ToLower().TrimStart('.');

            switch (ext)
            {
                case "xls":
                    export(stream, table, XlFileFormat.xlExcel8, excelOptions);
                    break;

                case "xlsx":
                    export(stream, table, XlFileFormat.xlOpenXMLWorkbook, excelOptions);
                    break;

                default:
                    throw new PDeveloperException("Unsupported Excel format: " + toFilePath);
            }
        }

        private static void export(Stream toStream, DataTable table, XlFileFormat format, PExcelOptions excelOptions = null)
        {
            if (table == null)
            {
                throw new System.Exception("Cannot export empty table to Excel format");
            }

            // Limits are checked before a workbook is created, so oversized data fails early.
            validateDataForExcelLimits(table);

            if (excelOptions == null)
            {
                excelOptions = new PExcelOptions();
            }

            IWorkbook workbook = PExcelFactory.CreateWorkbook();
            IWorksheet sheet = workbook.Worksheets.Add();
            sheet.Name = table.TableName;

            // A title takes row 1 and pushes the table, with its header, down to row 2.
            var dataTableTopRow = string.IsNullOrEmpty(excelOptions.Title) ? 1 : 2;

            // The table is changed in place, and the finally block restores the original strings
            // even when SetDataTable throws.
            addExtraQuote(table);
            try
            {
                sheet.Cells[dataTableTopRow, 1].SetDataTable(table, excelOptions.HeaderRowNumber >= 1);
            }
            finally
            {
                removeExtraQuote(table);
            }

            if (excelOptions.HeaderRowNumber >= 1)
            {
                var headerRow = sheet.Cells[dataTableTopRow, 1, dataTableTopRow, table.Columns.Count];
                headerRow.Interior.Color = System.Drawing.Color.SteelBlue;
                headerRow.Font.Color = System.Drawing.Color.White;
            }

            // Autofit runs before the title is written, so the title text does not widen column A;
            // each width is then capped at 35.
            sheet.UsedRange.Autofit();

            for (int i = 1; i <= sheet.UsedRange.Columns.Count; i++)
            {
                var column = sheet.UsedRange.Columns[i];
                if (column.ColumnWidth > 35)
                {
                    column.ColumnWidth = 35;
                }
            }

            sheet.Zoom = 85;

            if (!string.IsNullOrEmpty(excelOptions.Title))
            {
                var titleCell = sheet.Cells[1, 1];
                titleCell.Value = excelOptions.Title;
                titleCell.Font.Bold = true;
                titleCell.Font.Size = 12;
                titleCell.RowHeight = 22;
                titleCell.VerticalAlignment = XlVAlign.xlVAlignCenter;
            }

            workbook.SaveAs(toStream, format);
        }

        private static void validateDataForExcelLimits(DataTable table)
        {
            // A null or row-less table skips every check, including the column count.
            if (table == null || table.Rows.Count == 0)
            {
                return;
            }

            try
            {
                // Because the test uses >=, a table with exactly 1048576 rows is rejected too; the
                // same holds for 16384 columns.
                if (table.Rows.Count >= EXCEL_TOTAL_NUMBER_OF_ROWS)
                {
                    throw new System.Exception(string.Format("Data has {0} rows while Excel supports max {1} rows.", table.Rows.Count, EXCEL_TOTAL_NUMBER_OF_ROWS));
                }

                if (table.Columns.Count >= EXCEL_TOTAL_NUMBER_OF_COLUMNS)
                {
                    throw new System.Exception(string.Format("Data has {0} columns while Excel supports max {1} columns.", table.Columns.Count, EXCEL_TOTAL_NUMBER_OF_COLUMNS));
                }
            
                // Maps each column name to a short description of every cell longer than 32767
                // characters; deleted rows are skipped because reading a deleted row's values
                // throws.
                Dictionary<string, List<string>> cellValuesThatExceedsExcelLengthLimit = new();

                foreach (DataColumn column in table.Columns)
                {
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        if (table.Rows[i].RowState == DataRowState.Deleted) continue;
                        string originalValue = table.Rows[i][column.ColumnName]?.ToString() ?? "";
                        if (!string.IsNullOrEmpty(originalValue))
                        {
                            var newLineCount = originalValue.Count(f => f == '\n');
                            var lengthOfTheString = originalValue.Length;

                            if (lengthOfTheString > EXCEL_TOTAL_NUMBER_OF_CHARS_PER_CELL)
                            {
                                if (cellValuesThatExceedsExcelLengthLimit.ContainsKey(column.ColumnName))
                                {
                                    cellValuesThatExceedsExcelLengthLimit[column.ColumnName].Add(getFormattedValueForReportingError(originalValue, i));
                                }
                                else
                                {
                                    var listToReport = new List<string>();
                                    listToReport.Add(getFormattedValueForReportingError(originalValue, i));
                                    cellValuesThatExceedsExcelLengthLimit.Add(column.ColumnName, listToReport);
                                }
                            }
                        }
                    }
                }

                if (cellValuesThatExceedsExcelLengthLimit.Count > 0)
                {
                    // At most 20 offending cells are listed per column, followed by a count of the
                    // rest; for example, 25 long cells in one column print 20 lines and "... (5
                    // more)".
                    var max_maxErrorValuesToShow = 20;
                    var messages = new List<string>();
                    foreach (var columnName in cellValuesThatExceedsExcelLengthLimit.Keys)
                    {
                        string columnError = "Column: " + columnName + ":";
                        int maxErrorValuesToShowInThisColumn = cellValuesThatExceedsExcelLengthLimit[columnName].Count > max_maxErrorValuesToShow ? max_maxErrorValuesToShow : cellValuesThatExceedsExcelLengthLimit[columnName].Count;
                        for (var i = 0; i < maxErrorValuesToShowInThisColumn; i++)
                        {
                            columnError += "\n  " + cellValuesThatExceedsExcelLengthLimit[columnName][i];
                        }
                        if (cellValuesThatExceedsExcelLengthLimit[columnName].Count > max_maxErrorValuesToShow)
                        {
                            columnError += string.Format("\n  ... ({0} more)", cellValuesThatExceedsExcelLengthLimit[columnName].Count - max_maxErrorValuesToShow);
                        }
                        messages.Add(columnError);
                    }
                    string errorMessage = string.Format("Max cell length exceeded {0} chars. ", EXCEL_TOTAL_NUMBER_OF_CHARS_PER_CELL) + "Failed values: \n" + string.Join("\n", messages);
                    throw new System.Exception(errorMessage);
                }
            }
            catch (System.Exception e)
            {
                // Every exception thrown above, including the limit messages, is thrown again here
                // with a common prefix, and only its message is carried over.
                throw new System.Exception("Data export to Excel failed because data exceeds some of Excel related limitations. Error: " + e.Message);
            }
        }

        /// <summary>
        /// Only called for values longer than the cell limit, so taking the first 70 characters
        /// cannot run past the end; rowNumber is the zero-based index in table.Rows.
        /// </summary>
        private static string getFormattedValueForReportingError(string originalValue, int rowNumber)
        {
            int maxLengthToReport = 70;
            return $"{originalValue.Substring(0, maxLengthToReport)}...(total {originalValue.Length}, row:{rowNumber})";
        }
        
        private static void addExtraQuote(DataTable table)
        {
            doQuoteOperation(table, QuoteOperation.Add);
        }

        private static void removeExtraQuote(DataTable table)
        {
            doQuoteOperation(table, QuoteOperation.Remove);
        }

        /// <summary>
        /// Add doubles a leading apostrophe, and Remove strips the first character of any string
        /// starting with one. The pair round-trips, so 'abc becomes ''abc and then 'abc again.
        /// Non-string and DBNull cells are left alone.
        /// </summary>
        private static void doQuoteOperation(DataTable table, QuoteOperation quoteOperation)
        {
            var quote = '\'';

            foreach (DataRow row in table.Rows)
            {
                if (row.RowState == DataRowState.Deleted) continue;
                foreach (DataColumn column in table.Columns)
                {
                    if (row[column] is string)
                    {
                        string value = (string)row[column];
                        if (value.Length > 0 && value[0] == quote)
                        {
                            if (quoteOperation == QuoteOperation.Add)
                            {
                                row[column] = quote + value;
                            }
                            else
                            {
                                row[column] = value.Substring(1);
                            }
                        }
                    }
                }
            }
            // AcceptChanges commits every pending edit and removes rows in the Deleted state, so
            // the caller's own pending changes are committed as well, not only the quote edits.
            table.AcceptChanges();
        }
    }
}
