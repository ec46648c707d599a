/*
 * Reads worksheet data into DataTables and writes DataTables out as xls or xlsx workbooks. Import
 * builds columns from the first row, or as Col1..ColN, then infers one type per column through
 * GetType and copies every row that has a value. Select instead parses a context string into
 * options and a range object that pulls the table out of the loaded workbook. Export maps an
 * extension to a format and fills either a template's "{Column}" and "{=variable}" placeholder
 * cells or a plain sheet through InsertDataIntoSheet. It checks row and column counts against the
 * sheet limits before writing, then saves to a path or a stream.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using NativeExcel;
using Newtonsoft.Json;
using Renraro.Extensions.Xml;
using Renraro.Localization;
using Renraro.Utils;
namespace Renraro.IO
{
    public class PExcel2
    {
        const int MAX_ROWS_IN_EXCEL = 1048576; // Maximum number of rows in Excel files
        const int MAX_COLS_IN_EXCEL = 16384; // Maximum number of columns in Excel files
        
        /// <summary>
        /// The file is opened read-only with FileShare.ReadWrite, so a file another process still
        /// has open for writing can be read. The stream is closed as soon as the Stream overload
        /// returns.
        /// </summary>
        public static System.Data.DataTable Select(string fromFilePath, string context)
        {
            using (System.IO.FileStream fs = new System.IO.FileStream(fromFilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
            {
                return Select(fs, context);
            }
        }
        /// <summary>
        /// PExcel2Options throws PUserException when the context lacks its four slash-separated
        /// parts, so a bad context fails before the workbook is loaded. The selected range then
        /// does the extraction against the whole workbook.
        /// </summary>
        public static System.Data.DataTable Select(System.IO.Stream fromStream, string context)
        {
            PExcel2Options excelOptions = new PExcel2Options(context);
            PExcel2Range selectRange = new PExcel2Range(excelOptions);

            IWorkbook sourceBook = PExcelFactory.LoadWorkbookFromStream(fromStream);
            System.Data.DataTable resultData = selectRange.GetDataTableFromRange(sourceBook);

            return resultData;
        }

        /// <summary>
        /// Unlike Select, no context is parsed here. A null options argument means defaults:
        /// headers are taken from the first row.
        /// </summary>
        public static System.Data.DataTable Import(string fromFilePath, PExcel2Options excelOptions = null)
        {
            var sheet = PExcelFactory.GetWorksheet(fromFilePath);
            return import(sheet, excelOptions);
        }

        public static System.Data.DataTable Import(System.IO.Stream fromStream, PExcel2Options excelOptions = null)
        {
            var sheet = PExcelFactory.GetWorksheet(fromStream);
            return import(sheet, excelOptions);
        }

        /// <summary>
        /// Produces a table with one column per used column of the sheet. Only rows with at least
        /// one non-empty cell are kept.
        /// </summary>
        private static System.Data.DataTable import(IWorksheet sheet, PExcel2Options excelOptions = null)
        {
            if (sheet == null)
            {
                throw new PUserException(LOC.TEXT(LOC.ID.RENRARO_LIB_NO_EXCEL_BOOKS_FOUND));
            }

            if (excelOptions == null)
            {
                excelOptions = new PExcel2Options();
            }

            System.Data.DataTable table = new System.Data.DataTable();
            // An unnamed sheet leaves the DataTable's default name in place.
            if (!string.IsNullOrEmpty(sheet.Name))
            {
                table.TableName = sheet.Name;
            }

            // Create columns
            for (int i = 1; i <= sheet.UsedRange.Columns.Count; i++)
            {
                // Only row 1 supplies names. A header cell with no value gets the shared
                // missing-name text, and repeats get a numbered suffix: three "Id" headers become
                // Id, Id_1 and Id_2, because the third tries Id_1, finds it taken and moves to
                // Id_2.
                IRange cell = sheet.Cells[1, i];
                if (excelOptions.HeadersOnFirstRow)
                {
                    int num = 1;
                    string colName = cell.Value == null ? PExcel2Options.MissingColumnMessage : cell.Value?.ToString() ?? "";
                    string s = colName;
                    while (table.Columns.Contains(colName))
                    {
                        colName = string.Format("{0}_{1}", s, num++);
                    }
                    table.Columns.Add(colName);
                }
                else
                {
                    // Without a header row, names follow the 1-based sheet column: Col1, Col2, and
                    // so on.
                    table.Columns.Add("Col" + i);
                }
            }

            // set types
            var actualRowIndex = excelOptions.HeadersOnFirstRow ? 2 : 1;
            // Each column is typed by scanning its data rows top to bottom, and empty cells cast
            // no vote. Values 1, 2.5 and an empty cell give double. A later DateTime in the same
            // column turns it into string and ends the scan.
            for (int i = 1; i <= sheet.UsedRange.Columns.Count; i++)
            {
                Type colType = null;
                for (int j = actualRowIndex; j <= sheet.UsedRange.Rows.Count; j++)
                {
                    IRange cell = sheet.Cells[j, i];
                    // GetType already returns string for an unacceptable mix, but the comparison
                    // below also catches a direct change between two non-string types.
                    Type cellType = GetType(colType, cell.Value);
                    if (cellType == null)
                    {
                        continue;
                    }

                    if (colType == null)
                    {
                        colType = cellType;
                    }
                    else if (cellType != colType)
                    {
                        // a lot of cells mixed type
                        colType = typeof(string);
                    }

                    if (colType == typeof(string))
                    {
                        // shortcut. once it's string, it's always string
                        break;
                    }
                }

                // A column with no values at all becomes object, so nothing written to it later is
                // refused.
                if (colType == null)
                {
                    colType = typeof(object);
                }

                // Sheet columns are 1-based while DataTable columns are 0-based, hence the i - 1.
                table.Columns[i - 1].DataType = colType;
            }

            // Build the row(s)
            for (int j = actualRowIndex; j <= sheet.UsedRange.Rows.Count; j++)
            {
                // A row whose cells are all null or render as "" is never added, so blank lines
                // inside the used range leave no empty DataRows.
                bool hasValues = false;
                System.Data.DataRow dr = table.NewRow();
                for (int i = 1; i <= sheet.UsedRange.Columns.Count; i++)
                {
                    IRange cell = sheet.Cells[j, i];
                    // Skipped cells keep the row's default DBNull.
                    if (cell.Value == null)
                    {
                        continue;
                    }
                    if ((cell.Value?.ToString() ?? "") == "")
                    {
                        // Empty cell, ignore silently
                        continue;
                    }

                    // Text columns get the cell text with line endings normalized. Typed columns
                    // get the raw value, so an int cell in a double column is converted by the
                    // DataRow on assignment.
                    if (table.Columns[i - 1].DataType == typeof(string))
                    {
                        dr[i - 1] = StringHelper.NormalizeLineEndings((cell.Value?.ToString() ?? ""));
                    }
                    else
                    {
                        dr[i - 1] = cell.Value;
                    }
                    hasValues = true;
                }
                if (hasValues)
                {
                    table.Rows.Add(dr);
                }
            }

            // remember nulls, so they do not appear as '{NULL}'
            table.AcceptChanges();

            return table;
        }

        /// <summary>
        /// Returns null when the value has no say, and otherwise the type the column should have
        /// after seeing it. Traces: (null, 3) gives double, (null, a DateTime) gives DateTime,
        /// (null, "abc") or (null, true) gives string. (double, 5) stays double, (DateTime, 2.0)
        /// gives string, and (string, anything) stays string. Only int may join an existing double
        /// column, so (double, a Single) gives string.
        /// </summary>
        internal static Type GetType(Type currentType, object value)
        {
            if (currentType == typeof(string))
            {
                return currentType;
            }

            // This check comes after the string test, so an empty value still returns string once
            // the column is already string.
            if (value == null || (value.ToString() ?? "") == "")
            {
                return null;
            }

            Type type = value.GetType();
            if (type == currentType)
            {
                return currentType;
            }

            if (currentType == null)
            {
                if (type == typeof(int) || type == typeof(double) || type == typeof(Single))
                {
                    return typeof(double);
                }
                if (type == typeof(DateTime))
                {
                    return typeof(DateTime);
                }
            }
            else
            {
                if (currentType == typeof(double) && type == typeof(int))
                {
                    // Ok
                    return currentType;
                }

            }

            return typeof(string);
        }

        /// <summary>
        /// The context becomes export options, and the output format comes from the target file's
        /// extension. Anything that does not map to xls or xlsx throws PDeveloperException before
        /// any workbook is built.
        /// </summary>
        public static IWorkbook Export(string filePath, System.Data.DataTable table, string context, string templatePath,
            Dictionary<string, object> globalVariables)
        {
            var excelOptions = new PExcel2ExportOptions(context);

            XlFileFormat format;
            var formatFound = tryGetExcelFormat(filePath, out format);

            if (!formatFound)
            { 
                throw new PDeveloperException("Unsupported Excel format: " + filePath);
            }
            
            return ExportToFilePath(filePath, table, format, excelOptions, templatePath, globalVariables);
        }

        /// <summary>
        /// A stream has no name, so the format is passed separately as excelFormatStr and defaults
        /// to "xlsx".
        /// </summary>
        public static IWorkbook Export(System.IO.Stream stream, System.Data.DataTable table, string context, string templatePath,
            Dictionary<string, object> globalVariables, string excelFormatStr = "xlsx")
        {
            var excelOptions = new PExcel2ExportOptions(context);

            XlFileFormat format;
            bool formatFound = tryGetExcelFormat(excelFormatStr, out format);
            if(!formatFound)
            {
                throw new PDeveloperException("Unsupported Excel format: " + excelFormatStr);
            }

            return ExportToStream(stream, table, format, excelOptions, templatePath, globalVariables);
        }

        /// <summary>
        /// Accepts only the exact extensions "xls" (xlExcel8) and "xlsx" (xlOpenXMLWorkbook). For
        /// anything else it returns false, and the out value is still set to xlExcel8.
        /// </summary>
        private static bool tryGetExcelFormat(string filePathOrExtension, out XlFileFormat excelFormat)
        {
            var extension = PFile.GetExtension(filePathOrExtension);

            excelFormat = XlFileFormat.xlExcel8; // default to xls format
            switch (extension)
            {
                case "xls":
                    excelFormat = XlFileFormat.xlExcel8;
                    return true;
                case "xlsx":
                    excelFormat = XlFileFormat.xlOpenXMLWorkbook;
                    return true;
                default:
                    return false;
            }
        }
        
        /// <summary>
        /// The built workbook is returned as well as saved, so callers can keep using it.
        /// </summary>
        public static IWorkbook ExportToFilePath(string filePath, System.Data.DataTable table, XlFileFormat excelFormat = XlFileFormat.xlOpenXMLWorkbook, PExcel2ExportOptions excelOptions = null, string templatePath = "", Dictionary<string, object> globalVariables = null)
        {
            var book = export(table, excelFormat, excelOptions, templatePath, globalVariables);
            saveBookToPath(filePath, excelFormat, book);
            return book;
        }

        public static IWorkbook ExportToStream(System.IO.Stream stream, System.Data.DataTable table, XlFileFormat excelFormat = XlFileFormat.xlOpenXMLWorkbook, PExcel2ExportOptions excelOptions = null, string templatePath = "", Dictionary<string, object> globalVariables = null)
        {
            var book = export(table, excelFormat, excelOptions, templatePath, globalVariables);
            saveBookToStream(stream, excelFormat, book);
            return book;
        }

        /// <summary>
        /// With a template path, the template file is loaded, its chosen sheet is filled and the
        /// template workbook is returned. Without one, the table goes into the freshly created
        /// workbook.
        /// </summary>
        public static IWorkbook export(System.Data.DataTable table, XlFileFormat format, PExcel2ExportOptions excelOptions = null, string templatePath = "", Dictionary<string, object> globalVariables = null)
        {
            if (excelOptions == null)
            {
                excelOptions = new PExcel2ExportOptions();
            }

            IWorkbook book = PExcelFactory.CreateWorkbook();

            IWorkbook templateBook = null;
            if (!string.IsNullOrEmpty(templatePath))
            {
                try
                {
                    templateBook = PExcelFactory.LoadWorkbookFromFile(templatePath);

                }
                catch (Exception ex)
                {
                    // Any load failure surfaces as PUserException carrying only the original
                    // message.
                    throw new PUserException(ex.Message);
                }
            }

            if (templateBook != null)
            {
                // The template sheet comes from excelOptions.Sheet, which the context constructor
                // defaults to "1".
                updateTemplateWithData(table, excelOptions, getSheet(excelOptions.Sheet, templateBook), globalVariables);

                return templateBook;
            }
            else
            {
                book = createSheet(table, excelOptions, book);
            }

            return book;
        }

        /// <summary>
        /// Fills a template sheet in place. Global variable values replace their "{=name}" cells.
        /// Each "{Column}" cell then receives that column's values, starting at the placeholder and
        /// moving down or right one cell per table row. When no column placeholder exists, the
        /// whole table is written by InsertDataIntoSheet.
        /// </summary>
        private static IWorksheet updateTemplateWithData(System.Data.DataTable table, PExcel2ExportOptions excelOptions, IWorksheet sheet, Dictionary<string, object> globalVariables)
        {
            IRange cells = sheet.UsedRange;

            var columnsThatExistInTemplate = getColumnsFromDataTableThatExistInTemplate(table, cells);

            var globalVariablesThatExistInTemplate = getGlobalVariablesThatExistInTemplate(globalVariables, cells);

            checkIfLastRowIndexAndLastColIndexIsLessThanAllowed(table, cells, excelOptions, columnsThatExistInTemplate);

            if(globalVariablesThatExistInTemplate.Count > 0)
            {
                foreach (var globalVariableItem in globalVariablesThatExistInTemplate)
                {
                    // Positions become 1-based offsets inside the used range, which is what cells
                    // is indexed by here.
                    var rowPosition = GetYStartPositionFromVariable(globalVariableItem.Value, cells);
                    var colPosition = GetXStartPositionFromVariable(globalVariableItem.Value, cells);
                    cells[rowPosition, colPosition].Value = globalVariables[globalVariableItem.Key];
                }
            }

            var successCounter = 0;

            var firstCell = true;

            
            if (columnsThatExistInTemplate.Count > 0)
            {

                foreach (var columnTemplate in columnsThatExistInTemplate)
                {

                    for (var i = 0; i < table.Rows.Count; i++)
                    {
                        int yPosition = GetYStartPositionFromVariable(columnTemplate.Cell, cells);
                        int xPosition = GetXStartPositionFromVariable(columnTemplate.Cell, cells);

                        // Room is made only while the first mapped column is written, and only in
                        // insert mode. Each row after the first inserts a strip reaching from this
                        // placeholder to the placeholder of the highest mapped table column. Row 0
                        // needs no strip because it lands on the placeholder cell itself.
                        if (firstCell && excelOptions.Mode.InsertData && i > 0)
                        {
                            if (excelOptions.Direction.IsDown)
                            {
                                cells[yPosition + i, xPosition, yPosition + i, GetXStartPositionFromVariable(columnsThatExistInTemplate.First(t => t.Column == columnsThatExistInTemplate.Max(m => m.Column)).Cell, cells)]
                                    .Insert();
                            }
                            else
                            {
                                cells[yPosition, xPosition + i, GetYStartPositionFromVariable(columnsThatExistInTemplate.First(t => t.Column == columnsThatExistInTemplate.Max(m => m.Column)).Cell, cells), xPosition + i]
                                    .Insert(NativeExcel.XlInsertShiftDirection.xlShiftToRight);
                            }
                        }

                        // The first row overwrites the placeholder text itself.
                        if (excelOptions.Direction.IsDown)
                        {
                            cells[yPosition + i, xPosition].Value = table.Rows[i][columnTemplate.Column];
                        }
                        else
                        {
                            cells[yPosition, xPosition + i].Value = table.Rows[i][columnTemplate.Column];
                        }

                        // In overwrite mode, each later cell takes the formats of the placeholder
                        // cell, so filled rows keep the template's look. The target is the first
                        // mapping for the same table column, and the paste goes to the cell i rows
                        // below.
                        if (excelOptions.Mode.OverwriteData && i > 0)
                        {
                            var target2 = columnsThatExistInTemplate.First(t => t.Column == columnTemplate.Column);

                            var xPosition2 = GetXStartPositionFromVariable(target2.Cell, cells);

                            NativeExcel.Core.CellRange a = (NativeExcel.Core.CellRange)cells[yPosition, xPosition];
                            cells[yPosition + i, xPosition2].PasteFrom(a, NativeExcel.XlPasteType.xlPasteFormats, true);
                        }
                    }
                    // Cleared after the first mapped column, so later columns write into space
                    // that has already been inserted.
                    firstCell = false;
                    successCounter++;
                }
            }
            else
            {
                InsertDataIntoSheet(table, excelOptions, sheet);
            }

            return sheet;
        }

        /// <summary>
        /// Global variable is just a placeholder, so we generate the true offset by removing the placeholder 
        /// </summary>
        /// <param name="globalVariable"></param>
        /// <param name="offsetRange"></param>
        /// <returns></returns>
        private static int GetYStartPositionFromVariable(IRange globalVariable, IRange offsetRange)
        {
            // Example: a placeholder on sheet row 5 with the used range starting at row 3 gives
            // offset 5 - 3 + 1 = 3.
            var yPosition = (globalVariable.Row - offsetRange.Row) + 1;
            return yPosition;
        }

        /// <summary>
        /// Global variable is just a placeholder, so we generate the true offset by removing the placeholder 
        /// </summary>
        /// <param name="globalVariable"></param>
        /// <param name="offsetRange"></param>
        /// <returns></returns>
        private static int GetXStartPositionFromVariable(IRange globalVariable, IRange offsetRange)
        {
            // Example: a placeholder in column D (4) with the used range starting at column B (2)
            // gives offset 4 - 2 + 1 = 3.
            var xPosition = (globalVariable.Column - offsetRange.Column) + 1;
            return xPosition;
        }

        /// <summary>
        /// Only the table-size limits apply here, because a new sheet has no existing used range to
        /// add to.
        /// </summary>
        private static void checkIfLastRowIndexAndLastColIndexIsLessThanAllowed(System.Data.DataTable table)
        {
            checkIfLastRowIndexAndLastColIndexIsLessThanAllowed(table, null, null, null);
        }

        /// <summary>
        /// Always rejects more than 1,048,576 rows or 16,384 columns. With a template range it also
        /// projects the end position. Going down in overwrite mode, the row of the lowest-indexed
        /// mapped column's placeholder plus the row count must stay within the limit. Going down in
        /// insert mode, the used rows plus the table rows must: 1,048,570 used rows plus 10 more is
        /// 1,048,580 and throws.
        /// </summary>
        private static void checkIfLastRowIndexAndLastColIndexIsLessThanAllowed(System.Data.DataTable table, IRange usedRange, PExcel2ExportOptions excelOptions, List<TemplateMapping> columnsThatExistInTemplate)
        {
            if (table.Rows.Count > MAX_ROWS_IN_EXCEL)
            {
                throwToManyRows();
            }

            if(table.Columns.Count > MAX_COLS_IN_EXCEL)
            {
                throwToManyCols();
            }

            // If the user wants to append data to an existing used range, check if allowed values would be exceeded
            if (usedRange != null)
            {
                if (excelOptions.Direction.IsDown)
                {
                    if (excelOptions.Mode.OverwriteData)
                    {
                        // Uses the placeholder's own sheet row rather than the used-range size,
                        // because overwriting starts there and shifts nothing.
                        if (columnsThatExistInTemplate.Count > 0 && (columnsThatExistInTemplate.First(f => f.Column == columnsThatExistInTemplate.Min(m => m.Column)).Cell.Row + table.Rows.Count) > MAX_ROWS_IN_EXCEL)
                        {
                            throwToManyRows();
                            return;
                        }
                    }
                    else
                    {
                        if (usedRange.Rows.Count + table.Rows.Count > MAX_ROWS_IN_EXCEL)
                        {
                            throwToManyRows();
                            return;
                        }
                    }
                }
                else
                {
                    if (excelOptions.Mode.OverwriteData)
                    {
                        // Going right, each table row fills one sheet column, so the row count is
                        // added to the column position.
                        if (columnsThatExistInTemplate.Count > 0 && (columnsThatExistInTemplate.Last(f => f.Column == columnsThatExistInTemplate.Max(m => m.Column)).Cell.Column + table.Rows.Count) > MAX_COLS_IN_EXCEL)
                        {
                            throwToManyCols();
                            return;
                        }
                    }
                    else
                    {
                        // In insert mode going right, the existing used columns are shifted by one
                        // column per table row, so both counts add up toward the column limit.
                        if (usedRange.Columns.Count + table.Rows.Count > MAX_COLS_IN_EXCEL)
                        {
                            throwToManyCols();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Both helpers always throw, so callers never continue past them.
        /// </summary>
        private static void throwToManyRows()
        {
            throw new PUserException(LOC.TEXT(LOC.ID.RENRARO_LIB_NOT_MORE_THAN_THIS_MANY_ROWS));
        }

        private static void throwToManyCols()
        {
            throw new PUserException(LOC.TEXT(LOC.ID.RENRARO_LIB_NOT_MORE_THAN_THIS_MANY_COLS));
        }

        /// <summary>
        /// Each variable key is looked up as a cell whose whole text is "{=key}": the key Date
        /// matches a cell reading "{=Date}". Keys without a placeholder are left out of the result,
        /// and only the first matching cell counts.
        /// </summary>
        private static Dictionary<string, IRange> getGlobalVariablesThatExistInTemplate(Dictionary<string, object> globalVariables, IRange cells)
        {
            var globalVariablesInTemplate = new Dictionary<string, IRange>();

            if (globalVariables != null)
            {
                foreach (var globalVariableName in globalVariables.Keys)
                {
                    var globalVariableCell = findValueInRange(cells, "{=" + globalVariableName + "}");
                    if (globalVariableCell != null)
                    {
                        globalVariablesInTemplate.Add(globalVariableName, globalVariableCell);
                    }
                }
            }

            return globalVariablesInTemplate;
        }

        /// <summary>
        /// Any cell text that starts with "{" and ends with "}" has its braces trimmed and is
        /// looked up as a table column name. Several cells may map the same column. "{=Date}" trims
        /// to "=Date", so it matches only a column with that literal name. Cells that are not
        /// CellRange are skipped.
        /// </summary>
        private static List<TemplateMapping> getColumnsFromDataTableThatExistInTemplate(System.Data.DataTable table, IRange cells)
        {
            var columnsInTemplateCellsToReturn = new List<TemplateMapping>();

            foreach (var templateCell in cells)
            {
                var templateRange = templateCell as NativeExcel.Core.CellRange;

                // check for {}
                if (templateRange != null && templateRange.Value != null && templateRange.Value.ToString().StartsWith("{") &&
                    templateRange.Value.ToString().EndsWith("}"))
                {
                    int columnLocationInDataTable = table.Columns
                        .IndexOf(templateRange.Value.ToString().TrimStart('{').TrimEnd('}'));
                    if (columnLocationInDataTable != -1)
                    {
                        columnsInTemplateCellsToReturn.Add(
                            new TemplateMapping(
                                columnLocationInDataTable,
                                templateRange));
                    }
                }
            }

            return columnsInTemplateCellsToReturn;
        }

        /// <summary>
        /// The comparison is string.Equals on the cell text, so case and spacing must match
        /// exactly.
        /// </summary>
        private static IRange findValueInRange(IRange range, string value)
        {
            return range.OfType<IRange>()
                .FirstOrDefault(cell => cell != null && cell.Value != null && cell.Value.ToString().Equals(value));
        }

        /// <summary>
        /// Used when there is no template. A named or numbered sheet is found or made through
        /// getOrCreateSheet. Without a Sheet value, as with the parameterless options, a new sheet
        /// is added and named after the table.
        /// </summary>
        private static IWorkbook createSheet(System.Data.DataTable table, PExcel2ExportOptions excelOptions, IWorkbook book)
        {
            checkIfLastRowIndexAndLastColIndexIsLessThanAllowed(table);

            if (!string.IsNullOrEmpty(excelOptions.Sheet))
            {
                IWorksheet sheet = getOrCreateSheet(excelOptions.Sheet, book);
                InsertDataIntoSheet(table, excelOptions, sheet);
            }
            else
            {
                IWorksheet sheet = book.Worksheets.Add();
                sheet.Name = table.TableName; // Will name the first sheet the tablename (required for dynamically generated export file sample)
                InsertDataIntoSheet(table, excelOptions, sheet);
            }

            return book;
        }

        /// <summary>
        /// Template lookup: a numeric name matches the worksheet Index, and any other text matches
        /// the sheet name. If nothing matches, a new sheet is added instead of failing, and only a
        /// text name is applied to it.
        /// </summary>
        private static IWorksheet getSheet(string sheetName, IWorkbook book)
        {
            var isNumber = Int32.TryParse(sheetName, out var sheetIndex);
            IWorksheet worksheet;
            if (isNumber)
            {
                worksheet = book.Worksheets.OfType<IWorksheet>()
                    .FirstOrDefault(ws => ws.Index == sheetIndex);
                if (worksheet == null)
                {
                    worksheet = book.Worksheets.Add();
                }
            }
            else
            {
                worksheet = book.Worksheets.OfType<IWorksheet>()
                    .FirstOrDefault(ws => ws.Name == sheetName);
                if (worksheet == null)
                {
                    worksheet = book.Worksheets.Add();
                    worksheet.Name = sheetName;
                }
            }
            return worksheet;
        }

        /// <summary>
        /// A text name is found or added under that name. A numeric name that matches no Index
        /// creates a sheet only for 1, and any other missing number throws PUserException.
        /// </summary>
        private static IWorksheet getOrCreateSheet(string sheetName, IWorkbook book)
        {
            var isNumber = Int32.TryParse(sheetName, out var sheetIndex);
            IWorksheet worksheet;
            if (isNumber)
            {
                worksheet = book.Worksheets.OfType<IWorksheet>()
                    .FirstOrDefault(ws => ws.Index == sheetIndex);
                if (worksheet == null && sheetIndex == 1)
                {
                    worksheet = book.Worksheets.Add();
                }
                else if(worksheet == null){
                    throw new PUserException(LOC.TEXT(LOC.ID.RENRARO_LIB_CANNOT_FIND_EXCEL_TEMPLATE_SHEET_NAME));
                }
            }
            else
            {
                worksheet = book.Worksheets.OfType<IWorksheet>()
                    .FirstOrDefault(ws => ws.Name == sheetName);
                if (worksheet == null)
                {
                    worksheet = book.Worksheets.Add();
                    worksheet.Name = sheetName;
                }
            }
            return worksheet;
        }

        /// <summary>
        /// Writes the table with a header row at StartCell, going down, or transposed when the
        /// direction is right. Existing cells in the target area are cleared in overwrite mode or
        /// shifted aside in insert mode. Afterwards the header cells are colored, widths are fitted
        /// and capped at 35, and the zoom is set to 85.
        /// </summary>
        private static void InsertDataIntoSheet(System.Data.DataTable table, PExcel2ExportOptions excelOptions, IWorksheet sheet)
        {
            // Make copy so the original data is not altered
            var tableCopy = table.Copy();
            // Only the copy is cleaned of invalid XML characters, so the caller's table keeps its
            // values.
            tableCopy.RemoveInvalidXmlCharacters();

            int xPosition = 1;
            int yPosition = 1;
            // Headers are always written; nothing here turns them off.
            var alsoWriteHeaders = true;

            if (excelOptions.StartCell != null)
            {
                xPosition = excelOptions.StartCell.ColIndex;
                yPosition = excelOptions.StartCell.RowIndex;
            }

            if (excelOptions.Direction.IsRight)
            {
                // From here on, the row and column counts of tableCopy describe the transposed
                // shape.
                tableCopy = transposeDataTable(tableCopy);
            }

            // If mode says Overwrite or Insert Data we clear out all Data (including Formatting) where Headers and Data is about to be inserted

            if (excelOptions.Mode.OverwriteData)
            {
                // The cleared block runs from the start cell across the header and data rows, with
                // its end capped by the used-range size. Example: start row 2 with 5 rows would
                // end at 7, but a used range of 4 rows caps it at 4.
                var cappedRows = Math.Min(yPosition + tableCopy.Rows.Count, sheet.UsedRange.Rows.Count);
                var cappedColumns = Math.Min(xPosition + tableCopy.Columns.Count - 1, sheet.UsedRange.Columns.Count);
                sheet.Range[yPosition, xPosition, cappedRows, cappedColumns].Clear();

            }
            else if (tableCopy.Rows.Count > 0)
            {
                // Insert mode shifts existing cells away before writing. Going down, it inserts
                // Rows.Count + 1 strips of the table's width, one extra for the header. Going
                // right, it inserts one column strip per column, each Rows.Count + 1 tall. An
                // empty table inserts nothing.
                if (excelOptions.Direction.IsDown)
                {
                    for (var i = 0; i <= tableCopy.Rows.Count; i++)
                    {
                        sheet.Range[yPosition + i, xPosition, yPosition + i, xPosition + tableCopy.Columns.Count - 1].Insert();
                    }
                }
                else
                {
                    
                    for (var i = 0; i < tableCopy.Columns.Count; i++)
                    {
                        sheet.Cells[yPosition, xPosition + i, yPosition + tableCopy.Rows.Count, xPosition + i].Insert(NativeExcel.XlInsertShiftDirection.xlShiftToRight);
                    }
                }
            }

            // Writes the header row first and the data below it, starting at the start cell.
            sheet.Cells[yPosition, xPosition].SetDataTable(tableCopy, alsoWriteHeaders);

            // Headers

            if (alsoWriteHeaders && tableCopy.Columns.Count > 0)
            {
                // Normally the header is the top row across all columns.
                IRange headerRange = sheet.Cells[yPosition, xPosition, yPosition, tableCopy.Columns.Count + xPosition - 1];

                // After transposing, the original column names sit in the left column, so that
                // column from the start row down is styled instead.
                if (excelOptions.Direction.IsRight)
                {
                    //Header must be on the left when transposeted
                    headerRange = sheet.Cells[yPosition, xPosition, yPosition + tableCopy.Rows.Count, xPosition];
                }

                headerRange.Interior.Color = System.Drawing.Color.SteelBlue;
                headerRange.Font.Color = System.Drawing.Color.White;
            }

            // Autofit runs first so the 35-unit cap below only trims columns that came out wider.
            sheet.UsedRange.Autofit();
            for (var i = 1; i <= sheet.UsedRange.Columns.Count; i++)
            {
                var column = sheet.UsedRange.Columns[i];

                if(column.ColumnWidth > 35) {
                    column.ColumnWidth = 35;
                }
            }

            sheet.Zoom = 85;
        }

        /// <summary>
        /// Turns rows into columns. Example: columns Name, Age with rows (Ann, 30) and (Bob, 40)
        /// give columns Name, Ann, Bob and one row (Age, 30, 40). All output columns are strings. A
        /// first-column value that repeats, or that equals another column's current name, makes the
        /// rename throw DuplicateNameException. An empty first-column value keeps the column's
        /// position number as its name.
        /// </summary>
        private static System.Data.DataTable transposeDataTable(System.Data.DataTable input)
        {
            var output = new System.Data.DataTable();

            // One output column for the names plus one per input row. They start with names "0",
            // "1", ... so every column is unique before renaming; at least one input column is
            // needed.
            for (var i = 0; i <= input.Rows.Count; i++)
            {
                output.Columns.Add(i.ToString());
            }

            // The top-left header keeps the first input column's name.
            output.Columns[0].ColumnName = input.Columns[0].ColumnName;

            for (var i = 0; i < input.Rows.Count; i++)
            {
                // We can only assume entry 0 exist
                string columnName = input.Rows[i].ItemArray[0].ToString();
                // Leaving an empty value unrenamed avoids a column named "".
                if (columnName != "")
                    output.Columns[i + 1].ColumnName = columnName;
            }

            for (var i = 1; i < input.Columns.Count; i++)
            {
                var newRow = output.NewRow();

                // The first cell of each output row is the input column's name, via
                // DataColumn.ToString.
                newRow[0] = input.Columns[i].ToString();

                for (var j = 1; j <= input.Rows.Count; j++)
                {
                    // Output column j holds input row j - 1, because column 0 is taken by the
                    // names.
                    newRow[j] = input.Rows[j - 1][i];
                }

                output.Rows.Add(newRow);
            }
            return output;
        }

        private static void saveBookToPath(string filePath, XlFileFormat format, IWorkbook book)
        {
            // File.Create replaces any existing file at the path, and the file is closed once the
            // save finishes.
            using (System.IO.FileStream fs = System.IO.File.Create(filePath))
            {
                book.SaveAs(fs, format);
            }
        }

        private static void saveBookToStream(System.IO.Stream stream, XlFileFormat format, IWorkbook book)
        {
            // The caller keeps ownership of the stream; it is not closed here.
            book.SaveAs(stream, format);
        }

        /// <summary>
        /// Pairs a table column index with the template cell holding its "{Column}" placeholder;
        /// updateTemplateWithData writes that column's values from the cell onward.
        /// </summary>
        public class TemplateMapping
        {
            public int Column { get; set; }
            public IRange Cell { get; set; }

            public TemplateMapping(int column, IRange cell)
            {
                Column = column;
                Cell = cell;
            }
        }
    }
}
