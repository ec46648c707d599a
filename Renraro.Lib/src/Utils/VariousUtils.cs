/*
 * Groups stateless helpers for strings, DataTables, DataSets, time spans, enums and execution-plan
 * XML. The string helpers handle padding, centering and control-character removal, and they feed
 * the DataTable renderers. The text renderer converts a copy of the table to string columns,
 * strips control characters, measures and caps column widths, wraps long cells over several lines
 * and draws a box-drawing frame. The HTML renderer builds an XHTML page from the same kind of
 * string copy. Table comparison matches rows one-to-one on copies and can pass its leftover rows
 * to the text renderer; only dataTableToHtml carries per-instance options.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Xml;
using System.Xml.Linq;

namespace Renraro.Utils
{
    public static class VariousUtils
    {
        /// <summary>
        /// The padding and control-character methods here are also used by the table renderers
        /// below, so any change to their output changes the drawn tables.
        /// </summary>
        public static class StringUtils
        {
            /// <summary>
            /// Strips the characters that Path.GetInvalidFileNameChars reports for the running
            /// platform. Null or empty input is returned unchanged. Example: "a:b\t" with '_' on
            /// Windows gives "a_b": the colon is replaced and the tab is removed.
            /// </summary>
            public static string GetFileNameWithoutIllegalCharacters(string fileName, char? replaceChar)
            {
                if (String.IsNullOrEmpty(fileName)) return fileName;

                char[] invalidFileNameChars = Path.GetInvalidFileNameChars();
                foreach (char invalidChar in invalidFileNameChars)
                {
                    if (fileName.Contains(invalidChar))
                    {
                        // A null replaceChar, or an invalid character that is a control character,
                        // takes the removal path. Replace with string arguments is used there
                        // because no char overload of Replace can delete a character.
                        if (Char.IsControl(invalidChar) || !replaceChar.HasValue)
                            fileName = fileName.Replace(invalidChar.ToString(), "");
                        else
                            fileName = fileName.Replace(invalidChar, replaceChar.Value);
                    }
                }

                return fileName;
            }

            /// <summary>
            /// Reports every invalid file-name character found in fileName, each listed once, in
            /// the platform list's order rather than their order of appearance. The out list is
            /// always assigned, so on null or empty input callers get an empty list and false.
            /// </summary>
            public static bool FileNameHasIllegalCharacters(string fileName, out List<char> invalidChars)
            {
                invalidChars = new List<char>();
                if (String.IsNullOrEmpty(fileName)) return false;
                char[] invalidFileNameChars = Path.GetInvalidFileNameChars();
                foreach (char invalidChar in invalidFileNameChars)
                {
                    if (fileName.Contains(invalidChar))
                        invalidChars.Add(invalidChar);
                }

                return invalidChars.Count > 0;
            }

            /// <summary>
            /// Returns the whole invalid set as one comma-separated string for messages. Control
            /// characters in the set are included as they are, so not all of the string is
            /// printable.
            /// </summary>
            public static string GetInvalidBinaryNameCharacters()
            {
                string illegalChars = string.Join(", ", Path.GetInvalidFileNameChars());
                return illegalChars;
            }

            /// <summary>
            /// Filters with Char.IsControl, which removes tabs, carriage returns and line feeds as
            /// well as other control characters: "a\tb\r\n" becomes "ab".
            /// </summary>
            public static string GetWithoutControlChars(string inputText)
            {
                if (String.IsNullOrEmpty(inputText)) return inputText;
                return new String(inputText.Where(c => !Char.IsControl(c)).ToArray());
            }

            /// <summary>
            /// Pads on the right with charForEmpty up to totalLength, and null text counts as
            /// empty. Longer text is returned whole unless cutIfLonger is set, in which case only
            /// the first totalLength characters are kept. Example: ("ab", 5) gives "ab   ";
            /// ("abcdef", 3, true) gives "abc".
            /// </summary>
            public static string GetLeftAligned(string text, int totalLength, bool cutIfLonger = false,
                char charForEmpty = ' ')
            {
                text = text ?? "";
                if (text.Length > totalLength)
                {
                    return cutIfLonger ? text.Substring(0, totalLength) : text;
                }
                // This count is never negative, because the longer case already returned above, so
                // GetChars never receives a negative count.
                int spacesToRightToAdd = totalLength - text.Length;
                string rightPadding = GetChars(charForEmpty, spacesToRightToAdd);
                return text + rightPadding;
            }

            /// <summary>
            /// Follows the same rules as GetLeftAligned but pads on the left: ("ab", 5, false, '0')
            /// gives "000ab". Cutting still keeps the start of the text, not its end.
            /// </summary>
            public static string GetRightAligned(string text, int totalLength, bool cutIfLonger = false,
                char charForEmpty = ' ')
            {
                text = text ?? "";
                if (text.Length > totalLength)
                {
                    return cutIfLonger ? text.Substring(0, totalLength) : text;
                }
                int spacesToLeftToAdd = totalLength - text.Length;
                string leftPadding = GetChars(charForEmpty, spacesToLeftToAdd);
                return leftPadding + text;
            }

            /// <summary>
            /// Centers text in totalLength characters. The text is first wrapped in
            /// spacesBeforeAndAfter spaces on each side, and the rest is then filled with
            /// paddingChar. Text that is already longer than totalLength is cut to its first
            /// totalLength characters with no padding at all, and a negative spacing is treated as
            /// zero.
            /// </summary>
            public static string GetCentered(string text, char paddingChar, int totalLength,
                int spacesBeforeAndAfter = 2)
            {
                text = text ?? "";

                if (text.Length > totalLength)
                {
                    return text.Substring(0, totalLength);
                }
                spacesBeforeAndAfter = spacesBeforeAndAfter < 0 ? 0 : spacesBeforeAndAfter; //Not less than 0
                int proposedTotal = text.Length + (spacesBeforeAndAfter * 2);
                // The recursive call passes zero spaces and only pads with spaces up to
                // proposedTotal, which always fits, so it never recurses further. Example: "ab"
                // with 2 spaces becomes "  ab  ".
                if (spacesBeforeAndAfter > 0)
                {
                    text = GetCentered(text, ' ', proposedTotal, 0); //Add the spaces
                }
                // The space wrapping can push the text past totalLength, and then the trailing
                // part is cut. Example: "abc" centered in 5 with 2 spaces becomes "  abc  ", which
                // is cut to "  abc".
                if (text.Length > totalLength)
                {
                    return text.Substring(0, totalLength);
                }
                int totalNeededPadding = totalLength - text.Length;
                // This is half the padding rounded down, so an odd remainder puts the extra
                // character on the right. Example: "ab" with '-' in 9 and no spaces needs 7,
                // giving 3 left and 4 right: "---ab----". With 2 spaces in 10, "  ab  " needs 4
                // more: "--  ab  --".
                int paddingLeft = (totalNeededPadding % 2 == 0 ? totalNeededPadding / 2 : (totalNeededPadding - 1) / 2);
                int paddingRight = totalNeededPadding - paddingLeft;
                string paddingLeftString = GetChars(paddingChar, paddingLeft);
                string paddingRightString = GetChars(paddingChar, paddingRight);

                return paddingLeftString + text + paddingRightString;
            }

            /// <summary>
            /// Builds a run of totalLength copies of paddingChar by padding an empty string. A
            /// count of zero gives "", and a negative count makes PadRight throw
            /// ArgumentOutOfRangeException.
            /// </summary>
            public static string GetChars(char paddingChar, int totalLength)
            {
                return "".PadRight(totalLength, paddingChar);
            }

            /// <summary>
            /// Returns only the value part from GetKeyAndValue, which is an empty string when
            /// nothing matches or an input is blank.
            /// </summary>
            public static string GetKeyValue(string keyFragment, string text, char separator, char delimiter, bool trimIt = true)
            {
                var keyValue = GetKeyAndValue(keyFragment, text, separator, delimiter, trimIt);
                return keyValue.Item2;
            }

            /// <summary>
            /// Scans the entries for the first one whose key part contains keyFragment, compared
            /// case-insensitively through ToUpper. It returns that full key and its value, trimmed
            /// by default, or the fragment itself with an empty value when nothing matches.
            /// Example: text "Server=s1; Database=db1;" with fragment "data" gives ("Database",
            /// "db1").
            /// </summary>
            public static Tuple<string, string> GetKeyAndValue(string keyFragment, string text, char separator, char delimiter, bool trimIt = true)
            {
                //Example for separator: ";" and for delimiter: "=" (attribute=value;otherattribute=othervalue;)
                if (string.IsNullOrWhiteSpace(keyFragment) || string.IsNullOrWhiteSpace(text))
                    return new Tuple<string, string>(keyFragment, string.Empty);

                string key = keyFragment;
                string val = string.Empty;

                string[] allKeys = text.Split(separator);
                foreach (string possibleKeyVal in allKeys)
                {
                    // Empty pieces come from a doubled or trailing separator, such as the final
                    // ';' in the example above.
                    if (String.IsNullOrEmpty(possibleKeyVal))
                        continue;

                    string[] splitted = possibleKeyVal.Split(delimiter);

                    // An entry that lacks the delimiter splits into a single piece and is skipped.
                    if (splitted == null || splitted.Length < 2 || splitted[0] == null)
                        continue;

                    // Because this is a substring match, the first entry in text order wins even
                    // when a later key equals the fragment exactly: fragment "Name" with
                    // "UserName=u;Name=n" returns ("UserName", "u").
                    if (splitted[0].ToUpper().Contains(keyFragment.ToUpper()))
                    {
                        key = trimIt ? splitted[0].Trim() : splitted[0];
                        // Only the piece after the first delimiter is kept, so "a=b=c" yields the
                        // value "b".
                        val = trimIt ? splitted[1].Trim() : splitted[1];
                        break;
                    }
                }

                return new Tuple<string, string>(key, val);
            }
        }

        /// <summary>
        /// The public rendering and comparison methods forward to the private nested classes below.
        /// The remaining methods convert tables to and from XML strings and dictionaries.
        /// </summary>
        public static class DataTableUtils
        {
            public static string ToString(DataTable dt, int maxColumnWidth = 50, bool removeControlChars = true)
            {
                return dataTableToString.ConvertToString(dt, maxColumnWidth, removeControlChars);
            }

            /// <summary>
            /// A new converter is created on each call because the HTML renderer keeps its two
            /// options in instance fields.
            /// </summary>
            public static string ToHtml(DataTable dt, bool removeControlChars = true, bool addRowNumbers = false)
            {
                dataTableToHtml converter = new dataTableToHtml(removeControlChars, addRowNumbers);
                return converter.ConvertToHtml(dt);
            }

            public static bool DataTablesAreDifferent(DataTable dt1, DataTable dt2)
            {
                return dataTableCompare.AreDifferent(dt1, dt2);
            }

            /// <summary>
            /// dt1Diff and dt2Diff receive the rows of each table that found no identical partner
            /// in the other. They are null when the tables match or when the column names differ.
            /// </summary>
            public static bool DataTablesAreDifferent(DataTable dt1, DataTable dt2, out DataTable dt1Diff, out DataTable dt2Diff)
            {
                return dataTableCompare.AreDifferent(dt1, dt2, out dt1Diff, out dt2Diff);
            }

            /// <summary>
            /// Returns a text report: a fixed message when the tables are equal, the status text
            /// for column or error cases, and otherwise both leftover-row tables drawn by the
            /// box-drawing renderer.
            /// </summary>
            public static string GetDataTablesDifferences(DataTable dt1, DataTable dt2)
            {
                return dataTableCompare.GetDifferences(dt1, dt2);
            }

            /// <summary>
            /// Writes the table and its schema as XML so that Deserialize can restore the column
            /// types. A copy is added to a fresh DataSet because a DataTable can belong to only one
            /// DataSet. Adding dt itself would fail when dt already has a DataSet, and would
            /// otherwise tie dt to this temporary set.
            /// </summary>
            public static string Serialize(DataTable dt)
            {
                if (dt == null)
                    return null;
                string dataTableAsString = "";
                DataSet ds = new DataSet("DataSet");
                ds.Tables.Add(dt.Copy());
                using (MemoryStream ms = new MemoryStream())
                {
                    ds.WriteXml(ms, XmlWriteMode.WriteSchema);
                    dataTableAsString = Encoding.UTF8.GetString(ms.ToArray());
                }
                return dataTableAsString;
            }

            /// <summary>
            /// Reads the schema and data back into a new DataSet and returns its single table. Null
            /// or empty input, or XML that holds zero or several tables, gives null. The returned
            /// table still belongs to that DataSet.
            /// </summary>
            public static DataTable Deserialize(string serializedDataTable)
            {
                if (String.IsNullOrEmpty(serializedDataTable))
                    return null;

                DataSet ds = new DataSet("DataSet");
                using (XmlReader reader = XmlReader.Create(new StringReader(serializedDataTable)))
                {
                    ds.ReadXml(reader, System.Data.XmlReadMode.ReadSchema);
                }
                return (ds != null && ds.Tables.Count == 1) ? ds.Tables[0] : null;
            }

            /// <summary>
            /// Builds a one-row table with one column per dictionary key, in the dictionary's
            /// enumeration order. Example: {"A":"1","B":"2"} gives columns A and B and a single row
            /// holding 1 and 2. An empty dictionary gives a table with no columns and one empty
            /// row, and a null dictionary gives null. The table name defaults to "Data".
            /// </summary>
            public static DataTable CreateFromDictionaryHorizontalTable(Dictionary<string, string> keyValueData,
                string tableName = null)
            {
                if (keyValueData == null) return null;
                tableName = tableName ?? "Data";
                DataTable table = new DataTable(tableName);
                foreach (string key in keyValueData.Keys)
                {
                    table.Columns.Add(key);
                }
                DataRow row = table.NewRow();
                foreach (var keyValPair in keyValueData)
                {
                    row[keyValPair.Key] = keyValPair.Value;
                }
                table.Rows.Add(row);
                return table;
            }

            /// <summary>
            /// Builds a two-column table with one row per entry: {"A":"1","B":"2"} gives rows (A,1)
            /// and (B,2) under "Key" and "Value" unless other names are passed. Passing the same
            /// name for both columns makes the second Columns.Add throw DuplicateNameException.
            /// </summary>
            public static DataTable CreateFromDictionaryVerticalTable(Dictionary<string, string> keyValueData,
                string tableName = null, string keyColumnName = null, string valueColumnName = null)
            {
                if (keyValueData == null) return null;
                tableName = tableName ?? "Data";
                DataTable table = new DataTable(tableName);
                keyColumnName = keyColumnName ?? "Key";
                valueColumnName = valueColumnName ?? "Value";

                table.Columns.Add(keyColumnName);
                table.Columns.Add(valueColumnName);
                foreach (var keyVal in keyValueData)
                {
                    DataRow row = table.NewRow();
                    row[keyColumnName] = keyVal.Key;
                    row[valueColumnName] = keyVal.Value;
                    table.Rows.Add(row);
                }
                return table;
            }

            /// <summary>
            /// Reads one key column and one value column into a dictionary, turning each cell into
            /// text with ToString. A missing column or a repeated key throws, and dt must not be
            /// null.
            /// </summary>
            public static Dictionary<string, string> CreateDictionaryStringString(DataTable dt, string keyColumnName, string valueColumnName)
            {
                if (!dt.Columns.Contains(keyColumnName))
                {
                    throw new Exception("Key column '" + keyColumnName + "' was not found in the table");
                }
                if (!dt.Columns.Contains(valueColumnName))
                {
                    throw new Exception("Value column '" + valueColumnName + "' was not found in the table");
                }

                Dictionary<string, string> keyValueData = new Dictionary<string, string>();
                foreach (DataRow dataRow in dt.Rows)
                {
                    // A DBNull cell stringifies to "", so two rows with empty keys count as a
                    // duplicate and throw.
                    string key = dataRow[keyColumnName]?.ToString() ?? "";
                    string val = dataRow[valueColumnName]?.ToString() ?? "";
                    if (keyValueData.ContainsKey(key))
                    {
                        throw new Exception("Duplicate key '" + key + "' detected");
                    }
                    keyValueData.Add(key, val);
                }
                return keyValueData;
            }

            /// <summary>
            /// Works like CreateDictionaryStringString, but the key text must convert to Int32.
            /// "42" becomes 42, while an empty or DBNull key, "4.5", or a value beyond the Int32
            /// range throws, with the conversion error kept as the inner exception.
            /// </summary>
            public static Dictionary<int, string> CreateDictionaryIntString(DataTable dt, string keyColumnName, string valueColumnName)
            {
                if (!dt.Columns.Contains(keyColumnName))
                {
                    throw new Exception("Key column '" + keyColumnName + "' was not found in the table");
                }
                if (!dt.Columns.Contains(valueColumnName))
                {
                    throw new Exception("Value column '" + valueColumnName + "' was not found in the table");
                }

                Dictionary<int, string> keyValueData = new Dictionary<int, string>();

                foreach (DataRow dataRow in dt.Rows)
                {
                    int key = 0;
                    string keyStr = dataRow[keyColumnName]?.ToString() ?? "";
                    try
                    {
                        key = Convert.ToInt32(keyStr);
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Key value '" + keyStr + "' convertion to integer failed", ex);
                    }

                    string val = dataRow[valueColumnName]?.ToString() ?? "";
                    if (keyValueData.ContainsKey(key))
                    {
                        throw new Exception($"Duplicate key '{key}' detected");
                    }
                    keyValueData.Add(key, val);
                }

                return keyValueData;
            }

            /// <summary>
            /// Removes, in place, each column in which every row is null, DBNull or empty text. A
            /// table with no rows is left untouched, so all of its columns stay even though they
            /// hold nothing.
            /// </summary>
            public static void RemoveEmptyColumns(DataTable dt)
            {
                if (dt == null || dt.Columns.Count == 0 || dt.Rows.Count == 0)
                    return;

                List<string> columnToRemove = new List<string>();
                foreach (DataColumn column in dt.Columns)
                {
                    // columnWithValues stays true while every cell seen so far is empty. The first
                    // non-empty cell sets it false and stops the scan of that column, and only
                    // columns still marked true are removed.
                    bool columnWithValues = true;
                    foreach (DataRow row in dt.Rows)
                    {
                        string val = row[column.ColumnName]?.ToString() ?? "";
                        if (!String.IsNullOrEmpty(val))
                        {
                            columnWithValues = false;
                            break;
                        }
                    }

                    if (columnWithValues)
                        columnToRemove.Add(column.ColumnName);
                }
                if (columnToRemove.Count == 0)
                    return;
                // Removal waits until the scan is finished because changing Columns while it is
                // being enumerated with foreach would throw.
                foreach (string columnName in columnToRemove)
                {
                    dt.Columns.Remove(columnName);
                }
            }

            /// <summary>
            /// Renders a DataTable as a framed plain-text grid: a title bar with the table name, a
            /// header block, one or more lines per data row with long cells wrapped, and separator
            /// lines between rows. Double lines draw the outer frame and the header borders, while
            /// single lines divide cells and rows. All the work happens on a string-typed copy; the
            /// caller's table is only read.
            /// </summary>
            private static class dataTableToString
            {
                //Table characters - found here: https://www.utf8-chartable.de/unicode-utf8-table.pl?start=9472&number=128&unicodeinhtml=hex
                private const string JOINT = "┼";

                private const char HORIZONTAL_LINE = '─';
                private const string VERTICAL_LINE = "│";

                private const string TOP_LEFT_DOUBLE_DOUBLE_JOINT = "╔";
                private const string TOP_RIGHT_DOUBLE_DOUBLE_JOINT = "╗";

                private const string BOTTOM_LEFT_DOUBLE_DOUBLE_JOINT = "╚";
                private const string BOTTOM_RIGHT_DOUBLE_DOUBLE_JOINT = "╝";

                private const string TOP_SINGLE_DOUBLE_JOINT = "╤";
                private const string BOTTOM_SINGLE_DOUBLE_JOINT = "╧";

                private const string LEFT_DOUBLE_SINGLE_JOINT = "╟";

                private const string LEFT_DOUBLE_DOUBLE_JOINT = "╠";

                private const string JOINT_SINGLE_DOUBLE = "╪";

                private const string RIGHT_DOUBLE_SINGLE_JOINT = "╢";

                private const string RIGHT_DOUBLE_DOUBLE_JOINT = "╣";
                private const char HORIZONTAL_DOUBLE_LINE = '═';
                private const string VERTICAL_DOUBLE_LINE = "║";

                /// <summary>
                /// This cap applies when ConvertToString is called without a width;
                /// DataTableUtils.ToString passes its own default of 50.
                /// </summary>
                private const int DEFAULT_MAX_COLUMN_WIDTH = 50;
                /// <summary>
                /// Lines are joined with CR LF on every platform, while dataTableCompare puts
                /// Environment.NewLine around the rendered tables.
                /// </summary>
                private const string NEW_LINE = "\r\n";


                public static string ConvertToString(DataTable dt, int maxColumnWidth = DEFAULT_MAX_COLUMN_WIDTH, bool removeControlChars = true)
                {
                    return printTable(dt, maxColumnWidth, removeControlChars);
                }

                /// <summary>
                /// Builds the lines top to bottom in a fixed order: the outer top border, the
                /// centered table name, the header block, and then either a "No Data" line with a
                /// plain bottom border or all the data rows, whose last separator closes the frame.
                /// Any exception returns an error text instead of being thrown, so callers always
                /// get a string.
                /// </summary>
                private static string printTable(DataTable dt, int maxColumnWidth, bool removeControlChars)
                {
                    if (dt == null)
                        return "Table is null";

                    try
                    {
                        // The conversion must come first: cleanDatatableFromControlChars writes
                        // strings back into every column, which needs string-typed columns to
                        // accept any cleaned text.
                        DataTable dataTable = copyDtWithColumnDataTypeConversionToString(dt);

                        if (removeControlChars)
                        {
                            dataTable = cleanDatatableFromControlChars(dataTable);
                        }

                        // rowColName is the heading of the added row-number column and also its
                        // key in the width dictionary, which is why it must differ from every real
                        // column name.
                        string rowColName = getRowColumnName(dataTable);
                        Dictionary<string, int> columnOriginalSizes =
                            calculateColumnMaxWidths(dataTable, rowColName);
                        Dictionary<string, int> columnUpdatedSizes =
                            getUpdatedColumnSizes(columnOriginalSizes, maxColumnWidth);
                        // Example: a column "Name" holding "Bob" in a 3-row table gives widths [1,
                        // 4] ("#" against one digit, then "Name"). The total is 5 + 6 + 1 = 12,
                        // which is the length of every drawn line, such as "║ 1 │ Bob  ║".
                        List<int> columnWidths = getColumnWidths(dataTable, rowColName, columnUpdatedSizes);
                        //       [rows total width ]  [next columns add extra 3 for separator]   [+1 for 1st & last char
                        int totalTableWidth = columnWidths.Sum() + (3 * columnWidths.Count) + 1;

                        List<string> lines = new List<string>();

                        addFirstLine(lines, totalTableWidth);
                        addLineWithTableName(lines, dataTable.TableName, totalTableWidth);
                        addTableColumns(lines, dataTable, rowColName, columnWidths, totalTableWidth);

                        // An empty table gets the header and then one centered "No Data" line. The
                        // header's bottom line uses closing joints in that case, because hasRows
                        // is false.
                        if (dataTable.Rows.Count == 0)
                        {
                            addNoDataLine(lines, totalTableWidth);
                            addEmptyLastLine(lines, totalTableWidth);
                            return String.Join(NEW_LINE, lines);
                        }
                        addTableRows(lines, dataTable, rowColName, columnWidths, totalTableWidth);

                        return String.Join(NEW_LINE, lines);
                    }
                    catch (Exception ex)
                    {
                        return $"Failed to generate table. Error: {ex}";
                    }
                }

                /// <summary>
                /// Clone copies only the schema, so the column types can still be switched to
                /// string before any row exists; DataType cannot be changed once a column holds
                /// data. ImportRow then copies each source row into the string columns, and
                /// AcceptChanges marks the copy as unchanged.
                /// </summary>
                private static DataTable copyDtWithColumnDataTypeConversionToString(DataTable dt)
                {
                    DataTable dtCopied = dt.Clone();
                    for (int i = 0; i < dt.Columns.Count; i++)
                    {
                        if (dt.Columns[i].DataType != typeof(string))
                        {
                            dtCopied.Columns[i].DataType = typeof(string);
                        }
                    }
                    dtCopied.AcceptChanges();

                    foreach (DataRow row in dt.Rows)
                    {
                        dtCopied.ImportRow(row);
                    }
                    dtCopied.AcceptChanges();

                    return dtCopied;
                }

                /// <summary>
                /// Works on a further copy and writes each cell back with its control characters
                /// stripped, which also turns DBNull cells into "". ReadOnly is cleared first,
                /// because a read-only column copied from the source would reject the assignment.
                /// </summary>
                private static DataTable cleanDatatableFromControlChars(DataTable dt)
                {
                    DataTable dataTable = dt.Copy();

                    foreach (DataColumn column in dataTable.Columns)
                    {
                        column.ReadOnly = false;
                        foreach (DataRow row in dataTable.Rows)
                        {
                            string cellVal = row[column.ColumnName]?.ToString() ?? "";
                            string processedCellVal = StringUtils.GetWithoutControlChars(cellVal);
                            row[column.ColumnName] = processedCellVal;
                        }
                    }

                    return dataTable;
                }

                /// <summary>
                /// Chooses the row-number heading: "#" unless the table already has a column by
                /// that name, then "Line", then "Row", and a single space when all three exist.
                /// Example: a table with a "#" column gets "Line".
                /// </summary>
                private static string getRowColumnName(DataTable dt)
                {
                    List<string> allOptions = new List<string> { "#", "Line", "Row" };
                    string namingOption = " ";
                    foreach (string option in allOptions)
                    {
                        //Search for the first unused option
                        if (!dt.Columns.Contains(option))
                        {
                            namingOption = option;
                            break;
                        }
                    }
                    return namingOption;
                }

                /// <summary>
                /// Each column's width is the longest of its name and its cell texts, measured in
                /// characters. The row-number column is added last, with the longer of its heading
                /// and the digit count of the row count: 120 rows under "#" give 3. The Add throws
                /// on a name clash, which is what getRowColumnName guards against.
                /// </summary>
                private static Dictionary<string, int> calculateColumnMaxWidths(DataTable dt, string rowColName)
                {
                    Dictionary<string, int> maxWidths = dt.Columns.Cast<DataColumn>()
                        .ToDictionary(x => x.ColumnName, x => 0);
                    foreach (DataColumn column in dt.Columns)
                    {
                        string columnName = column.ColumnName;
                        if (maxWidths[columnName] < columnName.Length)
                        {
                            maxWidths[columnName] = columnName.Length;
                        }
                        foreach (DataRow row in dt.Rows)
                        {
                            int cellTextWidth = row[columnName].ToString().Length;
                            if (maxWidths[columnName] < cellTextWidth)
                            {
                                maxWidths[columnName] = cellTextWidth;
                            }
                        }
                    }

                    //The column row #
                    int maxIndexSize = dt.Rows.Count.ToString().Length;
                    int idxMax = rowColName.Length > maxIndexSize ? rowColName.Length : maxIndexSize;
                    maxWidths.Add(rowColName, idxMax);

                    return maxWidths;
                }

                /// <summary>
                /// Caps every width at maxColumnWidth, the row-number column included: 80 with the
                /// default 50 becomes 50, while 12 stays 12. Cells longer than the cap are wrapped
                /// later, not cut.
                /// </summary>
                private static Dictionary<string, int> getUpdatedColumnSizes(Dictionary<string, int> columnOriginalSizes, int maxColumnWidth)
                {
                    Dictionary<string, int> columnUpdatedSizes = new Dictionary<string, int>();
                    foreach (string column in columnOriginalSizes.Keys)
                    {
                        int maxWidth = columnOriginalSizes[column] > maxColumnWidth
                            ? maxColumnWidth
                            : columnOriginalSizes[column];
                        columnUpdatedSizes.Add(column, maxWidth);
                    }

                    return columnUpdatedSizes;
                }

                /// <summary>
                /// Turns the width dictionary into a list in drawing order: the row-number column
                /// first, then the table's columns in their DataTable order. Every line builder
                /// indexes this list in step with its cell values, so the two orders must stay the
                /// same.
                /// </summary>
                private static List<int> getColumnWidths(DataTable dt, string rowColName,
                    Dictionary<string, int> columnUpdatedSizes)
                {
                    //1st we add the "#" size for the 1st column width 
                    List<int> columnWidths = new List<int> { columnUpdatedSizes[rowColName] };
                    foreach (DataColumn column in dt.Columns)
                    {
                        int columnWidth = columnUpdatedSizes[column.ColumnName];
                        columnWidths.Add(columnWidth);
                    }
                    return columnWidths;
                }

                /// <summary>
                /// The top border is two corners plus totalTableWidth − 2 double bars, which keeps
                /// it exactly as wide as the content lines.
                /// </summary>
                private static void addFirstLine(List<string> lines, int totalTableWidth)
                {
                    string lineOfDoubles = StringUtils.GetChars(HORIZONTAL_DOUBLE_LINE, (totalTableWidth - 2));
                    lineOfDoubles = $"{TOP_LEFT_DOUBLE_DOUBLE_JOINT}{lineOfDoubles}{TOP_RIGHT_DOUBLE_DOUBLE_JOINT}";
                    lines.Add(lineOfDoubles);
                }

                /// <summary>
                /// The name is centered, with no extra spaces, across the full inner width. A name
                /// longer than that inner width is cut by GetCentered rather than wrapped.
                /// </summary>
                private static void addLineWithTableName(List<string> lines, string tableName, int totalTableWidth)
                {
                    string tableNameLine =
                        $"{VERTICAL_DOUBLE_LINE}{StringUtils.GetCentered(tableName, ' ', totalTableWidth - 2, 0)}{VERTICAL_DOUBLE_LINE}";
                    lines.Add(tableNameLine);
                }

                /// <summary>
                /// Header cells are wrapped like data, so a heading longer than its capped width
                /// spans several lines. The block sits between a top border with tee joints and a
                /// bottom border whose joints depend on whether rows follow.
                /// </summary>
                private static void addTableColumns(List<string> lines, DataTable dt, string rowColName,
                    List<int> columnWidths, int totalTableWidth)
                {
                    List<string> tableColumns = new List<string> { rowColName };
                    foreach (DataColumn column in dt.Columns)
                    {
                        tableColumns.Add(column.ColumnName);
                    }
                    var tableColumnsSplitted = splitDataLineIntoRows(tableColumns, columnWidths);

                    addColumnHeaderTopLine(lines, columnWidths, totalTableWidth, true);

                    for (int i = 0; i < tableColumnsSplitted.Count; i++)
                    {
                        addTableRowLine(lines, tableColumnsSplitted[i], columnWidths);
                    }

                    bool hasRows = dt.Rows.Count > 0;

                    addColumnHeaderBottomLine(lines, columnWidths, totalTableWidth, hasRows);
                }

                /// <summary>
                /// Wraps one logical line into as many physical lines as its longest cell needs,
                /// splitting each cell into chunks of its column's width. Example with widths [1,
                /// 4] and values ["1", "Alexander"]: 9/4 rounds up to 3, giving ["1","Alex"], ["
                /// ","ande"] and [" ","r"]. Cells that need fewer lines keep a single space in the
                /// remaining ones.
                /// </summary>
                private static List<List<string>> splitDataLineIntoRows(List<string> lineData, List<int> columnWidths)
                {
                    List<List<string>> rows = new List<List<string>>();

                    //This is how many rows we need
                    int rowsForLine = 1;
                    for (int i = 0; i < lineData.Count; i++)
                    {
                        // The count starts from 1, so at least one physical line is kept even when
                        // every value is empty, since an empty value needs zero chunks.
                        int currentRows = (int)Math.Ceiling((double)lineData[i].Length / columnWidths[i]);
                        if (currentRows > rowsForLine)
                            rowsForLine = currentRows;
                    }

                    for (int j = 0; j < rowsForLine; j++)
                    {
                        List<string> newRow = new List<string>();
                        for (int i = 0; i < lineData.Count; i++)
                        {
                            newRow.Add(" ");
                        }
                        rows.Add(newRow);
                    }

                    //Now we split the line content into rows (for each output table column)
                    for (int i = 0; i < lineData.Count; i++)
                    {
                        //Since the rows we have are already plenty (worst case) we use them but we don't necessarily fill them all. Some are single-line
                        int actNeededRows = (int)Math.Ceiling((double)lineData[i].Length / columnWidths[i]);
                        for (int j = 0; j < actNeededRows; j++)
                        {
                            // Skip and Take over the string's characters cut out chunk j. Take
                            // stops at the end of the string, so the last chunk can be shorter;
                            // GetLeftAligned pads it later.
                            rows[j][i] = String.Join("", lineData[i].Skip(j * columnWidths[i]).Take(columnWidths[i]));
                        }
                    }

                    return rows;
                }

                /// <summary>
                /// Draws the double line below the title. With hasData, each column gets width + 2
                /// bars, joined by tees that open the column dividers; otherwise it is one unbroken
                /// bar of totalTableWidth − 2. Both forms add up to totalTableWidth: the sum of (w
                /// + 2), plus n − 1 joints, plus 2 ends, equals the sum of the widths + 3n + 1.
                /// </summary>
                private static void addColumnHeaderTopLine(List<string> lines, List<int> columnWidths, int totalTableWidth,
                    bool hasData)
                {
                    List<string> parts = new List<string> { LEFT_DOUBLE_DOUBLE_JOINT };
                    if (hasData)
                    {
                        for (int i = 0; i < columnWidths.Count; i++)
                        {
                            int colWidth = columnWidths[i] + 2; //To include the side paddings
                            parts.Add(StringUtils.GetChars(HORIZONTAL_DOUBLE_LINE, colWidth));
                            if (i != columnWidths.Count - 1)
                            {
                                parts.Add(TOP_SINGLE_DOUBLE_JOINT); //For the middle
                            }
                        }
                    }
                    else
                    {
                        parts.Add(StringUtils.GetChars(HORIZONTAL_DOUBLE_LINE, totalTableWidth - 2));
                    }

                    parts.Add(RIGHT_DOUBLE_DOUBLE_JOINT);

                    lines.Add(String.Join("", parts));
                }

                /// <summary>
                /// Both branches draw the same bars and differ only in the joint. With rows the
                /// joints are crosses that carry the column dividers down into the data. Without
                /// rows they close the dividers, so the full-width "No Data" line below has none.
                /// </summary>
                private static void addColumnHeaderBottomLine(List<string> lines, List<int> columnWidths,
                    int totalTableWidth,
                    bool hasData)
                {
                    List<string> parts = new List<string> { LEFT_DOUBLE_DOUBLE_JOINT };
                    if (hasData)
                    {
                        for (int i = 0; i < columnWidths.Count; i++)
                        {
                            int colWidth = columnWidths[i] + 2; //To include the side paddings
                            parts.Add(StringUtils.GetChars(HORIZONTAL_DOUBLE_LINE, colWidth));
                            if (i != columnWidths.Count - 1)
                            {
                                parts.Add(JOINT_SINGLE_DOUBLE); //For the middle
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < columnWidths.Count; i++)
                        {
                            int colWidth = columnWidths[i] + 2; //To include the side paddings
                            parts.Add(StringUtils.GetChars(HORIZONTAL_DOUBLE_LINE, colWidth));
                            if (i != columnWidths.Count - 1)
                            {
                                parts.Add(BOTTOM_SINGLE_DOUBLE_JOINT); //For the middle
                            }
                        }
                    }

                    parts.Add(RIGHT_DOUBLE_DOUBLE_JOINT);

                    lines.Add(String.Join("", parts));
                }

                /// <summary>
                /// "No Data" is centered across the whole inner width between double verticals,
                /// with no cell dividers.
                /// </summary>
                private static void addNoDataLine(List<string> lines, int totalTableWidth)
                {
                    string noDataLine =
                        $"{VERTICAL_DOUBLE_LINE}{StringUtils.GetCentered("No Data", ' ', totalTableWidth - 2, 0)}{VERTICAL_DOUBLE_LINE}";
                    lines.Add(noDataLine);
                }

                /// <summary>
                /// This closing border is used only on the empty-table path; when there are rows,
                /// addRowBottomLine closes the frame instead.
                /// </summary>
                private static void addEmptyLastLine(List<string> lines, int totalTableWidth)
                {
                    string lineOfDoubles = StringUtils.GetChars(HORIZONTAL_DOUBLE_LINE, (totalTableWidth - 2));
                    lineOfDoubles = $"{BOTTOM_LEFT_DOUBLE_DOUBLE_JOINT}{lineOfDoubles}{BOTTOM_RIGHT_DOUBLE_DOUBLE_JOINT}";
                    lines.Add(lineOfDoubles);
                }

                /// <summary>
                /// Numbers the rows from 1 in the string copy's order and wraps each row through
                /// splitDataLineIntoRows. Each row is followed by a thin separator, or by the
                /// closing frame after the last row.
                /// </summary>
                private static void addTableRows(List<string> lines, DataTable dt, string rowColName,
                    List<int> columnWidths, int totalTableWidth)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        bool isLastRow = i == dt.Rows.Count - 1;
                        int rowNumber = i + 1;
                        DataRow dataRow = dt.Rows[i];
                        List<string> lineData = new List<string> { rowNumber.ToString() };
                        foreach (DataColumn column in dt.Columns)
                        {
                            string columnValue = dataRow[column]?.ToString() ?? "";
                            lineData.Add(columnValue);
                        }
                        var lineDataSplitted = splitDataLineIntoRows(lineData, columnWidths);
                        for (int j = 0; j < lineDataSplitted.Count; j++)
                        {
                            addTableRowLine(lines, lineDataSplitted[j], columnWidths);
                        }

                        addRowBottomLine(lines, columnWidths, totalTableWidth, isLastRow);
                    }
                }

                /// <summary>
                /// Each cell is written as a space, the value left-aligned to its width, and
                /// another space, with thin verticals between cells and double verticals at both
                /// ends. The values come from splitDataLineIntoRows and never exceed their width,
                /// so GetLeftAligned only pads them.
                /// </summary>
                private static void addTableRowLine(List<string> lines, List<string> rowValues,
                    List<int> columnWidths)
                {
                    List<string> rowParts = new List<string> { VERTICAL_DOUBLE_LINE };
                    for (int i = 0; i < rowValues.Count; i++)
                    {
                        bool isLast = i == rowValues.Count - 1;
                        string val = $" {StringUtils.GetLeftAligned(rowValues[i], columnWidths[i], false, ' ')} ";
                        rowParts.Add(val);
                        if (!isLast)
                        {
                            rowParts.Add(VERTICAL_LINE);
                        }
                    }
                    rowParts.Add(VERTICAL_DOUBLE_LINE);

                    var rowLine = String.Join("", rowParts);

                    lines.Add(rowLine);
                }

                /// <summary>
                /// The last row gets the closing bottom border, with double bars and bottom tees.
                /// Every other row gets a thin separator with crosses, whose end joints meet the
                /// double side walls.
                /// </summary>
                private static void addRowBottomLine(List<string> lines, List<int> columnWidths, int totalTableWidth,
                    bool isLastRow)
                {
                    List<string> parts = new List<string>();
                    if (isLastRow)
                    {
                        parts.Add(BOTTOM_LEFT_DOUBLE_DOUBLE_JOINT);
                        for (int i = 0; i < columnWidths.Count; i++)
                        {
                            int colWidth = columnWidths[i] + 2; //To include the side paddings
                            parts.Add(StringUtils.GetChars(HORIZONTAL_DOUBLE_LINE, colWidth));
                            if (i != columnWidths.Count - 1)
                            {
                                parts.Add(BOTTOM_SINGLE_DOUBLE_JOINT); //For the middle
                            }
                        }
                        parts.Add(BOTTOM_RIGHT_DOUBLE_DOUBLE_JOINT);
                    }
                    else
                    {
                        parts.Add(LEFT_DOUBLE_SINGLE_JOINT);
                        for (int i = 0; i < columnWidths.Count; i++)
                        {
                            int colWidth = columnWidths[i] + 2; //To include the side paddings
                            parts.Add(StringUtils.GetChars(HORIZONTAL_LINE, colWidth));
                            if (i != columnWidths.Count - 1)
                            {
                                parts.Add(JOINT);
                            }
                        }
                        parts.Add(RIGHT_DOUBLE_SINGLE_JOINT);
                    }

                    lines.Add(String.Join("", parts));
                }
            }

            /// <summary>
            /// Renders a DataTable as a standalone XHTML page: a doctype, a head with the title and
            /// inline CSS, the table name as a heading, and one table with a header row and one row
            /// per record. Each instance holds only the two options passed to its constructor, and
            /// the markup fragments are fixed strings.
            /// </summary>
            private class dataTableToHtml
            {
                readonly bool addRowNumbers;
                readonly bool removeControlChars;

                private const string NEW_LINE = "\n";

                /// <summary>
                /// These fragments are concatenated in the order ConvertToHtml lists them, and each
                /// one ends in NEW_LINE where the output needs a line break.
                /// </summary>
                private readonly string HEADER =
                    $"<!DOCTYPE HTML PUBLIC \"-//W3C//DTD XHTML 1.1//EN\" \"http://www.w3.org/TR/xhtml11/DTD/xhtml11.dtd\">{NEW_LINE}<html>{NEW_LINE}";

                private readonly string HEAD_START = $"<head>";
                private readonly string HEAD_END = $"</head>{NEW_LINE}";

                /// <summary>
                /// The inline CSS gives the table and its cells 1px black borders, gives cells 10px
                /// of padding, and sets a background color on header cells.
                /// </summary>
                private readonly string STYLING =
                    "<style>\r\ntable, td, th {  \r\n  border: 1px solid black;\r\n}\r\n\r\nth, td {\r\n  padding: 10px;\r\n}\r\n\r\nth {\r\n background-color: #DCDCDC;\r\n}\r\n</style>";

                private readonly string TITLE_START = $"<title>";
                private readonly string TITLE_END = $"</title>";

                private readonly string BODY_START = $"<body bgcolor=\"#ffffff\" text=\"#000000\">{NEW_LINE}";
                private readonly string BODY_END = $"</tbody>{NEW_LINE}";
                private readonly string FOOTER = $"</body>{NEW_LINE}</html>";

                private readonly string TABLE_HEADER = $"<table style=\"margin:20px 0\">{NEW_LINE}<tbody>{NEW_LINE}";
                private readonly string TABLE_FOOTER = $"</table>{NEW_LINE}";

                private readonly string TABLE_ROW_START = $"<tr>{NEW_LINE}";
                private readonly string TABLE_ROW_END = $"</tr>{NEW_LINE}";
                private readonly string TABLE_ROW_HEADER_START = $"<th>";
                private readonly string TABLE_ROW_HEADER_END = $"</th>{NEW_LINE}";
                private readonly string TABLE_ROW_DATA_START = $"<td>";
                private readonly string TABLE_ROW_DATA_END = $"</td>{NEW_LINE}";

                public dataTableToHtml(bool removeControlChars = true, bool addRowNumbers = false)
                {
                    this.addRowNumbers = addRowNumbers;
                    this.removeControlChars = removeControlChars;
                }

                /// <summary>
                /// A null table gives an error page, and a table with no columns gives a page
                /// saying it is empty. Otherwise the same string copy and control-character
                /// cleaning used by the text renderer come before the page is built. Any exception
                /// becomes an error page that carries the exception text, and the fragments are
                /// collected in order and joined without separators.
                /// </summary>
                public string ConvertToHtml(DataTable dt)
                {
                    if (dt == null)
                    {
                        return getErrorDocument("Table was not found");
                    }

                    List<string> contentElements = new List<string>();
                    try
                    {
                        // This check runs before copying, so a table with zero columns shows
                        // "Table is empty" even when it has rows. Columns without any rows go on
                        // to getTableContentRows and get a "No data" row instead.
                        if (dt.Columns.Count == 0)
                        {
                            return getEmptyTableDocument(dt);
                        }

                        DataTable dataTable = copyDtWithColumnDataTypeConversionToString(dt);

                        if (removeControlChars)
                        {
                            dataTable = cleanDatatableFromControlChars(dataTable);
                        }

                        contentElements.Add(getHeaderWithTitleAndBody(dataTable.TableName));
                        contentElements.Add(getTableNameBlock(dataTable.TableName));
                        contentElements.Add(TABLE_HEADER);
                        contentElements.Add(getTableHeaderRow(dataTable, addRowNumbers));

                        contentElements.Add(getTableContentRows(dataTable, addRowNumbers));

                        contentElements.Add(TABLE_FOOTER);
                        contentElements.Add(BODY_END);
                        contentElements.Add(FOOTER);

                        return String.Join("", contentElements);
                    }
                    catch (Exception ex)
                    {
                        return getErrorDocument($"Failed to render the table. Error: {ex}");
                    }
                }

                /// <summary>
                /// An error page uses the message both as the page title and as a red heading.
                /// </summary>
                private string getErrorDocument(string msg)
                {
                    var elements = new List<string> { getHeaderWithTitleAndBody(msg), getErrorText(msg), BODY_END, FOOTER };
                    return String.Join("", elements);
                }

                /// <summary>
                /// getErrorText is used here for its red style; the message itself is fixed.
                /// </summary>
                private string getEmptyTableDocument(DataTable dt)
                {
                    var elements = new List<string>
                    {
                        getHeaderWithTitleAndBody(dt.TableName), getTableNameBlock(dt.TableName),
                        getErrorText("Table is empty"), BODY_END, FOOTER
                    };
                    return String.Join("", elements);
                }

                private string getHeaderWithTitleAndBody(string title)
                {
                    return HEADER + getDocumentHeader(title) + BODY_START;
                }

                private string getErrorText(string msg)
                {
                    return $"<H3 style=\"color: red;\">{msg}</H3>{NEW_LINE}";
                }

                /// <summary>
                /// Retypes the cloned columns to string before any rows are imported, because
                /// DataType cannot change once a column holds data.
                /// </summary>
                private static DataTable copyDtWithColumnDataTypeConversionToString(DataTable dt)
                {
                    DataTable dtCopied = dt.Clone();
                    for (int i = 0; i < dt.Columns.Count; i++)
                    {
                        if (dt.Columns[i].DataType != typeof(string))
                        {
                            dtCopied.Columns[i].DataType = typeof(string);
                        }
                    }
                    dtCopied.AcceptChanges();

                    foreach (DataRow row in dt.Rows)
                    {
                        dtCopied.ImportRow(row);
                    }
                    dtCopied.AcceptChanges();

                    return dtCopied;
                }

                /// <summary>
                /// Writes the stripped text back into every cell of a copy, so DBNull cells become
                /// "". ReadOnly is lifted so that each assignment is accepted.
                /// </summary>
                private static DataTable cleanDatatableFromControlChars(DataTable dt)
                {
                    DataTable dataTable = dt.Copy();

                    foreach (DataColumn column in dataTable.Columns)
                    {
                        column.ReadOnly = false;
                        foreach (DataRow row in dataTable.Rows)
                        {
                            string cellVal = row[column.ColumnName]?.ToString() ?? "";
                            string processedCellVal = StringUtils.GetWithoutControlChars(cellVal);
                            row[column.ColumnName] = processedCellVal;
                        }
                    }

                    return dataTable;
                }

                /// <summary>
                /// Within the head, the title comes first and the style block follows it.
                /// </summary>
                private string getDocumentHeader(string title)
                {
                    return HEAD_START + TITLE_START + title + TITLE_END + STYLING + HEAD_END;
                }

                private string getTableNameBlock(string tableName)
                {
                    return $"<H3>{tableName}</H3>{NEW_LINE}";
                }

                /// <summary>
                /// When row numbers are on, a "#" heading comes first so that the columns line up
                /// with the cells from getTableContentRows. Column names pass through
                /// HttpUtility.HtmlEncode, so a name like "a&lt;b" shows as text.
                /// </summary>
                private string getTableHeaderRow(DataTable dt, bool addRowNumbers)
                {
                    List<string> lines = new List<string> { TABLE_ROW_START };

                    if (addRowNumbers)
                    {
                        lines.Add($"{TABLE_ROW_HEADER_START}#{TABLE_ROW_HEADER_END}");
                    }

                    foreach (DataColumn column in dt.Columns)
                    {
                        string encodedVal = HttpUtility.HtmlEncode(column.ColumnName);
                        lines.Add($"{TABLE_ROW_HEADER_START}{encodedVal}{TABLE_ROW_HEADER_END}");
                    }

                    lines.Add(TABLE_ROW_END);

                    return String.Join("", lines);
                }

                /// <summary>
                /// Writes one tr per DataRow, with cells taken by column index and HTML-encoded,
                /// numbered from 1. With no rows, a single "No data" cell spans every column,
                /// counting the number column when it is shown: 3 columns with row numbers give
                /// colspan 4.
                /// </summary>
                private string getTableContentRows(DataTable dt, bool addRowNumbers)
                {
                    if (dt.Rows.Count == 0)
                    {
                        int colSpan = addRowNumbers ? dt.Columns.Count + 1 : dt.Columns.Count;
                        return
                            $"{TABLE_ROW_START}<td colspan=\"{colSpan}\">No data{TABLE_ROW_DATA_END}{TABLE_ROW_END}";
                    }

                    int rowNumber = 0;
                    List<string> lines = new List<string>();
                    foreach (DataRow dataRow in dt.Rows)
                    {
                        rowNumber++;
                        List<string> rowLines = new List<string> { TABLE_ROW_START };
                        if (addRowNumbers)
                        {
                            rowLines.Add($"{TABLE_ROW_DATA_START}{rowNumber}{TABLE_ROW_DATA_END}");
                        }

                        for (int i = 0; i < dt.Columns.Count; i++)
                        {
                            string cellValue = dataRow[i]?.ToString() ?? "";
                            string encodedVal = HttpUtility.HtmlEncode(cellValue);

                            rowLines.Add($"{TABLE_ROW_DATA_START}{encodedVal}{TABLE_ROW_DATA_END}");
                        }

                        rowLines.Add(TABLE_ROW_END);
                        var rowLine = String.Join("", rowLines);
                        lines.Add(rowLine);
                    }

                    return String.Join("", lines);
                }
            }

            /// <summary>
            /// Compares two tables by content, ignoring both row order and column order. Rows count
            /// as equal when every column's value, as text, matches, and rows are paired
            /// one-to-one; the rows left unpaired are the differences.
            /// </summary>
            private static class dataTableCompare
            {
                /// <summary>
                /// Status-only mode stops at the first sign of a difference, so no diff tables are
                /// built.
                /// </summary>
                public static bool AreDifferent(DataTable dt1, DataTable dt2)
                {
                    return areDifferent(dt1, dt2, true, out _, out _, out _);
                }

                public static bool AreDifferent(DataTable dt1, DataTable dt2, out DataTable dt1Diff, out DataTable dt2Diff)
                {
                    return areDifferent(dt1, dt2, false, out dt1Diff, out dt2Diff, out _);
                }

                /// <summary>
                /// Example: when only dt2 is null, areDifferent returns true with diff1 set to
                /// dt1's copy and diff2 left null, and the report then draws dt2's side as "Table
                /// is null".
                /// </summary>
                public static string GetDifferences(DataTable dt1, DataTable dt2)
                {
                    bool different = areDifferent(dt1, dt2, false, out var diff1, out var diff2, out string info);
                    if (!different)
                        return "Table are not different";
                    // statusInfo is set only for a column mismatch or a caught exception, and in
                    // those cases there are no diff tables to draw.
                    if (!String.IsNullOrEmpty(info))
                        return info;
                    var dt1DiffHeader = "Table 1 differences:";
                    var dt2DiffHeader = "Table 2 differences:";
                    string dt1DiffInStr = dataTableToString.ConvertToString(diff1);
                    string dt2DiffInStr = dataTableToString.ConvertToString(diff2);

                    return dt1DiffHeader + Environment.NewLine + dt1DiffInStr + Environment.NewLine + dt2DiffHeader +
                           Environment.NewLine + dt2DiffInStr;
                }

                /// <summary>
                /// Works on copies so that the callers' tables keep all their rows. Each dt1 row,
                /// taken from the end, removes the first identical dt2 row found from the end and
                /// is then removed itself; rows without a partner stay. Duplicates pair one-to-one,
                /// so dt1 holding a row twice against dt2 holding it once leaves one dt1 row.
                /// </summary>
                private static bool areDifferent(DataTable dt1Org, DataTable dt2Org, bool getOnlyStatus, out DataTable dt1Diff, out DataTable dt2Diff, out string statusInfo)
                {
                    dt1Diff = null;
                    dt2Diff = null;
                    statusInfo = "";
                    bool areDifferent = false;
                    try
                    {
                        DataTable dt1 = dt1Org?.Copy();
                        DataTable dt2 = dt2Org?.Copy();
                        // AcceptChanges commits pending edits on the copies, which drops rows that
                        // are marked deleted; reading the values of such rows would throw during
                        // the comparison.
                        dt1?.AcceptChanges();
                        dt2?.AcceptChanges();

                        if (dt1 == null && dt2 == null)
                            return false;
                        if (dt1 == null || dt2 == null)
                        {
                            dt1Diff = dt1;
                            dt2Diff = dt2;
                            return true;
                        }

                        // A name mismatch returns before any diff table is set, so both outputs
                        // stay null and statusInfo says why.
                        if (!columnNamesMatch(dt1, dt2))
                        {
                            statusInfo = "Table column names do not match";
                            return true;
                        }

                        // Tables with different row counts cannot pair up fully, so status mode
                        // stops here; full mode still runs the matching to collect the leftovers.
                        if (getOnlyStatus && dt1.Rows.Count != dt2.Rows.Count)
                            return true;

                        // Both loops run backward so that RemoveAt only shifts rows that have
                        // already been visited.
                        for (int i = dt1.Rows.Count - 1; i >= 0; i--)
                        {
                            DataRow dr1 = dt1.Rows[i];
                            bool foundDiff = false;
                            for (int j = dt2.Rows.Count - 1; j >= 0; j--)
                            {
                                DataRow dr2 = dt2.Rows[j];
                                bool areRowsDifferent = false;
                                foreach (DataColumn col in dt1.Columns)
                                {
                                    // Values are compared through ToString, so 1 in an int column
                                    // and "1" in a string column are equal, and DBNull equals "".
                                    // Looking up dr2's values by column name is what makes column
                                    // order irrelevant.
                                    if ((dr1[col.ColumnName]?.ToString() ?? "") != (dr2[col.ColumnName]?.ToString() ?? ""))
                                    {
                                        areRowsDifferent = true;
                                        break;
                                    }
                                }

                                if (!areRowsDifferent)
                                {
                                    foundDiff = true;
                                    dt2.Rows.RemoveAt(j);
                                    break;
                                }
                            }

                            if (foundDiff)
                            {
                                dt1.Rows.RemoveAt(i);
                            }
                            else
                            {
                                areDifferent = true;
                                if (getOnlyStatus)
                                    return areDifferent;
                            }
                        }

                        // Only unmatched rows remain here. Extra dt2 rows left after every dt1
                        // row found a partner also count as a difference.
                        if (dt2.Rows.Count > 0)
                            areDifferent = true;
                        // The diff outputs are set only when a difference was found; equal tables
                        // leave both of them null.
                        if (areDifferent)
                        {
                            dt1Diff = dt1;
                            dt2Diff = dt2;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception counts as a difference and puts its message in statusInfo,
                        // and the diff outputs may be left null.
                        areDifferent = true;
                        statusInfo = "Error while comparing tables: " + ex.Message;
                    }

                    return areDifferent;
                }

                /// <summary>
                /// Requires the same number of columns and every dt1 name to be present in dt2, so
                /// column order is ignored. List.Contains compares names case-sensitively, so
                /// "Name" and "name" do not match.
                /// </summary>
                private static bool columnNamesMatch(DataTable dt1, DataTable dt2)
                {
                    List<string> dt1Columns = dt1.Columns.Cast<DataColumn>().Select(col => col.ColumnName).ToList();
                    List<string> dt2Columns = dt2.Columns.Cast<DataColumn>().Select(col => col.ColumnName).ToList();

                    return dt1Columns.Count == dt2Columns.Count && dt1Columns.All(dt2Columns.Contains);
                }
            }
        }

        public static class DataSetUtils
        {
            /// <summary>
            /// Writes the schema along with the data so that Deserialize, which reads with
            /// ReadSchema, can rebuild the tables with their column types. A null DataSet gives
            /// null rather than an empty string.
            /// </summary>
            public static string Serialize(DataSet ds)
            {
                if (ds == null)
                    return null;
                string dataSetToStr = "";
                using (MemoryStream ms = new MemoryStream())
                {
                    ds.WriteXml(ms, XmlWriteMode.WriteSchema);
                    dataSetToStr = Encoding.UTF8.GetString(ms.ToArray());
                }
                return dataSetToStr;
            }

            /// <summary>
            /// Null or empty input gives null. Malformed XML is not caught here, so it throws from
            /// XmlReader or ReadXml.
            /// </summary>
            public static DataSet Deserialize(string serializedDataSet)
            {
                if (String.IsNullOrEmpty(serializedDataSet))
                    return null;

                DataSet ds = new DataSet("DataSet");
                using (XmlReader reader = XmlReader.Create(new StringReader(serializedDataSet)))
                {
                    ds.ReadXml(reader, System.Data.XmlReadMode.ReadSchema);
                }
                return ds;
            }

            /// <summary>
            /// Builds one DataTable per result set. DataTable.Load reads the current result set,
            /// moves the reader to the next one, and closes it after the last, so the loop ends
            /// when IsClosed becomes true. A null or already closed reader gives null, and the
            /// unnamed tables get the names DataSet assigns, such as Table1 and Table2.
            /// </summary>
            public static DataSet LoadFromDataReader(IDataReader dataReader)
            {
                if (dataReader == null || dataReader.IsClosed)
                    return null;

                DataSet ds = new DataSet();
                do
                {
                    DataTable tbl = new DataTable();
                    tbl.Load(dataReader);
                    ds.Tables.Add(tbl);
                } while (!dataReader.IsClosed);

                return ds;
            }
        }

        public static class DateUtils
        {
            /// <summary>
            /// Sets the smallest unit that GetNiceTimeIntervalString shows; getUnitsString also
            /// uses it to choose each unit's suffix.
            /// </summary>
            public enum TimeIntervalResolution
            {
                Days,
                Hours,
                Minutes,
                Seconds,
                Milliseconds
            }

            /// <summary>
            /// Formats a TimeSpan as descending parts down to the resolution: whole days, hours,
            /// minutes and seconds, then milliseconds rounded up. Larger units with a zero count
            /// are left out, but the resolution unit is always shown. Example: 1 day, 2 h, 3 min
            /// and 4.5 s at Seconds resolution gives "1 d. 2 h. 3 min. 4 s."; at Milliseconds it
            /// gives "1 d. 2 h. 3 min. 4 s. 500 ms.".
            /// </summary>
            public static string GetNiceTimeIntervalString(TimeSpan timeInterval, bool useFullUnits = false,
                TimeIntervalResolution resolution = TimeIntervalResolution.Milliseconds)
            {
                string timeUnitStr;

                if (timeInterval == TimeSpan.Zero)
                {
                    timeUnitStr = getUnitsString(resolution, useFullUnits);
                    return $"0 {timeUnitStr}";
                }
                string result = "";

                int days = Convert.ToInt32(Math.Floor(timeInterval.TotalDays));
                if (days > 0 || resolution == TimeIntervalResolution.Days)
                {
                    timeUnitStr = getUnitsString(TimeIntervalResolution.Days, useFullUnits);
                    result += $"{days} {timeUnitStr} ";
                    // Subtracting each emitted unit leaves only the remainder for the next unit's
                    // Total property, which is why these blocks must run in this order.
                    timeInterval -= new TimeSpan(days, 0, 0, 0);
                }

                // At coarser resolutions the remainder is dropped rather than rounded: 1 day and
                // 23 hours at Days resolution gives "1 d.".
                if (resolution == TimeIntervalResolution.Days)
                    return result?.Trim();

                int hours = Convert.ToInt32(Math.Floor(timeInterval.TotalHours));
                if (hours > 0 || resolution == TimeIntervalResolution.Hours)
                {
                    timeUnitStr = getUnitsString(TimeIntervalResolution.Hours, useFullUnits);
                    result += $"{hours} {timeUnitStr} ";
                    timeInterval -= new TimeSpan(hours, 0, 0);
                }

                if (resolution == TimeIntervalResolution.Hours)
                    return result?.Trim();

                int minutes = Convert.ToInt32(Math.Floor(timeInterval.TotalMinutes));
                if (minutes > 0 || resolution == TimeIntervalResolution.Minutes)
                {
                    timeUnitStr = getUnitsString(TimeIntervalResolution.Minutes, useFullUnits);
                    result += $"{minutes} {timeUnitStr} ";
                    timeInterval -= new TimeSpan(0, minutes, 0);
                }

                if (resolution == TimeIntervalResolution.Minutes)
                    return result?.Trim();

                int seconds = Convert.ToInt32(Math.Floor(timeInterval.TotalSeconds));
                if (seconds > 0 || resolution == TimeIntervalResolution.Seconds)
                {
                    timeUnitStr = getUnitsString(TimeIntervalResolution.Seconds, useFullUnits);
                    result += $"{seconds} {timeUnitStr} ";
                    timeInterval -= new TimeSpan(0, 0, seconds);
                }

                if (resolution == TimeIntervalResolution.Seconds)
                    return result?.Trim();

                // Ceiling rounds fractions up, so a 0.2 ms remainder shows as "1 ms.".
                // Milliseconds are always appended, so exactly one minute at the default
                // resolution gives "1 min. 0 ms.".
                int milliseconds = Convert.ToInt32(Math.Ceiling(timeInterval.TotalMilliseconds));
                timeUnitStr = getUnitsString(TimeIntervalResolution.Milliseconds, useFullUnits);
                result += $"{milliseconds} {timeUnitStr}";

                return result?.Trim();
            }

            /// <summary>
            /// Full units are the enum names in lower case, such as "minutes". The short forms are
            /// abbreviations ending in a dot, and milliseconds is the default case.
            /// </summary>
            private static string getUnitsString(TimeIntervalResolution timeResolution, bool useFullUnits = false)
            {
                if (useFullUnits)
                {
                    return timeResolution.ToString().ToLower();
                }
                switch (timeResolution)
                {
                    case TimeIntervalResolution.Days:
                        return "d.";
                    case TimeIntervalResolution.Hours:
                        return "h.";
                    case TimeIntervalResolution.Minutes:
                        return "min.";
                    case TimeIntervalResolution.Seconds:
                        return "s.";
                    default:
                        return "ms.";
                }
            }

            /// <summary>
            /// Formats the given date, or the current UTC time when the date is null, using an
            /// invariant-culture pattern. The default pattern writes a literal Z and does not
            /// convert the date, so a local time passed in is printed as if it were UTC.
            /// </summary>
            public static string GetDateString(DateTime? date = null,
                string dateFormat = "yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fffZ")
            {
                date = date ?? DateTime.UtcNow;
                return date?.ToString(dateFormat, System.Globalization.CultureInfo.InvariantCulture);
            }

            /// <summary>
            /// Formats the value with a trailing Z so that its clock time is read as UTC, then
            /// parses that string with Convert.ToDateTime. A string marked with Z is converted to
            /// local time with Kind Local; for example, 12:00 in a UTC+2 zone gives 14:00 local.
            /// </summary>
            public static DateTime UtcDateInLocalKindToLocalDateString(DateTime utcDateInLocalKind)
            {
                string utcDateStr = GetDateString(utcDateInLocalKind,
                    "yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fffZ");
                return Convert.ToDateTime(utcDateStr);
            }
        }

        public static class EnumUtils
        {
            /// <summary>
            /// Enum.GetNames returns the names ordered by their underlying values, and it throws
            /// ArgumentException when the type is not an enum.
            /// </summary>
            public static List<string> GetNames(Type enumType)
            {
                return Enum.GetNames(enumType).ToList();
            }

            /// <summary>
            /// Example: TimeIntervalResolution gives "Days, Hours, Minutes, Seconds, Milliseconds".
            /// </summary>
            public static string GetValuesAsJoinedString(Type enumType, string separator = ", ")
            {
                return String.Join(separator, GetNames(enumType));
            }
        }

        public static class XmlUtils
        {
            /// <summary>
            /// Merges several plan XML documents into the first one by appending every Batch
            /// element of the later plans to the first plan's BatchSequence. A null or empty list
            /// gives null. A single plan is only checked and then returned as given, or null if it
            /// is empty.
            /// </summary>
            public static string CombineQueryExecutionPlans(List<string> queryExecutionPlans)
            {
                if (queryExecutionPlans == null || queryExecutionPlans.Count == 0)
                    return null;

                if (queryExecutionPlans.Count == 1)
                {
                    string qep = queryExecutionPlans.FirstOrDefault();
                    if (String.IsNullOrEmpty(qep))
                        return null;
                    if (!IsQueryExecutionPlan(qep))
                    {
                        throw new Exception("Invalid query execution plan detected");
                    }

                    return qep;
                }

                XDocument mainDocument = null;
                XNamespace ns = null;
                XElement batchSequence = null;
                for (int i = 0; i < queryExecutionPlans.Count; i++)
                {
                    var qep = queryExecutionPlans[i];
                    // Every entry must be non-null and must pass the ShowPlanXML substring check;
                    // otherwise an exception is thrown before any parsing.
                    if (!IsQueryExecutionPlan(qep))
                    {
                        throw new Exception("Invalid query execution plan detected at index");
                    }

                    var doc = XDocument.Parse(qep);
                    // Elements are looked up in each document's own default namespace, so plans
                    // with different namespaces still find their elements.
                    var docnamespace = doc.Root.GetDefaultNamespace();
                    if (i == 0)
                    {
                        mainDocument = doc;
                        ns = docnamespace;
                        batchSequence = mainDocument.Descendants(ns + "BatchSequence").FirstOrDefault();
                        if (batchSequence == null)
                        {
                            throw new Exception("<BatchSequence> element not found in the first query execution plan");
                        }
                    }
                    else
                    {
                        // Batch elements found anywhere in a later plan are appended in document
                        // order. XContainer.Add copies an element that already has a parent, so
                        // the later documents are not modified.
                        var batches = doc.Descendants(docnamespace + "Batch")?.ToList();
                        if (batches != null && batches.Count > 0)
                        {
                            foreach (var batch in batches)
                            {
                                batchSequence.Add(batch);
                            }
                        }
                    }
                }

                // The result is the merged first document's ToString output, which is indented and
                // has no XML declaration.
                return mainDocument?.ToString();
            }

            /// <summary>
            /// This is only a substring test for "&lt;ShowPlanXML", not a parse. A null argument
            /// throws NullReferenceException, and text that passes the test can still fail in
            /// XDocument.Parse.
            /// </summary>
            public static bool IsQueryExecutionPlan(string queryExecutionPlan)
            {
                return queryExecutionPlan.Contains("<ShowPlanXML");
            }
        }
    }
}
