using Renraro.Lib;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;

namespace Renraro.IO
{
    /// <summary>
    /// Methods for reading and writing files in a FixedWidth format.
    /// </summary>
    public class PFixedWidth : PTextBase
    {
        /// <summary>
        /// Selects the content of a FixedWidth file and returns it as a typed .net datatable.
        /// The first available encoding will be selected automatically from the best available encodings.
        /// </summary>
        /// <param name="fwOptions">The options for the FixedWidth import.</param>
        /// <returns>Returns a DataTable</returns>
        public static DataTable Select(string fromFilePath, string fwOptions = "", Encoding encoding = null)
        {
            return Import(fromFilePath, PFixedWidthOptions.Parse(fwOptions), encoding);
        }
        public static DataTable Select(Stream fromStream, string fwOptions = "", Encoding encoding = null)
        {
            return Import(fromStream, PFixedWidthOptions.Parse(fwOptions), encoding);
        }

        /// <summary>
        /// Imports the content of a FixedWidth file and returns it as a typed .net datatable.
        /// If options is not specified, commo separated and no headers are assumed.
        /// If no encoding is specified, the encoding of the file is selected automatically.
        /// </summary>
        /// <param name="fromFilePath"></param>
        /// <param name="fwOptions">The options for the FixedWidth import.</param>
        /// <param name="encoding">If not specified, the encoding of the stream is selected automatically (from the best available encodings) </param>
        /// <returns>Returns a DataTable</returns>
        public static DataTable Import(string fromFilePath, PFixedWidthOptions fwOptions = null, Encoding encoding = null)
        {
            // FileShare.ReadWrite lets the file be read while another process has it open for
            // writing.
            using (var fS = new FileStream(fromFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                return Import(fS, fwOptions, encoding);
        }
        public static DataTable Import(Stream fromStream, PFixedWidthOptions fwOptions = null, Encoding encoding = null)
        {
            if (fwOptions == null)
                fwOptions = new PFixedWidthOptions();

            var dt = new DataTable("Data");

            //If none is specified, the encoding is detected by taking the first bytes and testing the encoding.
            encoding = encoding ?? DetectEncoding(fromStream);

            // With byte order mark detection on, a mark in the stream overrides the given or
            // detected encoding. Disposing the reader also closes fromStream.
            using (var sr = new StreamReader(fromStream, encoding, true))
            {
                var isFirstLine = true;
                int lineNo = 1;

                // The whole file is read into memory before parsing starts.
                var lines = readAsLines(sr);
                foreach (var i_line in lines)
                {
                    List<object> cols = splitToObjects(i_line, fwOptions);

                    if (isFirstLine)
                    {
                        // The first line fixes the column count. Every later line must give the
                        // same count, or the import stops.
                        for (int i = 0; i < cols.Count; i++)
                        {
                            string header = fwOptions.HeadersOnFirstRow ? (cols[i]?.ToString() ?? "") : ("Col" + (i + 1).ToString());
                            // Columns start as object and get concrete types from ToTypedDataTable
                            // after all rows are in.
                            dt.Columns.Add(header, typeof(object));
                        }
                        isFirstLine = false;

                        if (fwOptions.HeadersOnFirstRow) continue;
                    }

                    if (cols.Count != dt.Columns.Count)
                        throw new PUserException($"ERROR in data: Line ({lineNo}) - Number of columns in datarow " +
                                                 $"({cols.Count}) does not match number of header columns ({dt.Columns.Count})");

                    dt.Rows.Add(cols.ToArray());
                    // lineNo counts data rows only. With a header row, "Line (1)" in the message
                    // is the second line of the file.
                    lineNo++;
                }
            }
            return ToTypedDataTable(dt);
        }

        private static List<string> readAsLines(StreamReader sr)
        {
            var lines = new List<string>();
            while (!sr.EndOfStream)
                lines.Add(sr.ReadLine());

            return lines;
        }

        private static List<object> splitToObjects(string line, PFixedWidthOptions options)
        {
            var breaks = options.BreakPositions;

            var arr = new List<object>();
            // n break positions give n+1 columns. Breaks 5 and 12 give columns 0 to 4, 5 to 11,
            // and 12 to the end of the line.
            for (int i_break = 0; i_break <= breaks.Length; i_break++)
            {
                // The trailing column has no ColumnsType entry and is always read as type A.
                // ColumnsType needs at least one entry per break.
                var colDataType = (i_break == breaks.Length) ? PFixedWidthOptions.ColumnType.A : options.ColumnsType[i_break];
                // A line shorter than a break position, as when an editor strips trailing spaces,
                // gives empty values for the columns it doesn't reach. Only trailing spaces are
                // trimmed, and leading spaces stay.
                var start = Math.Min((i_break == 0) ? 0 : breaks[i_break - 1], line.Length);
                var end = Math.Min((i_break == breaks.Length) ? line.Length : breaks[i_break], line.Length);

                //Substring may not exceed the beginning of the next column
                var value = line.Substring(start, end - start).TrimEnd(' ');
                arr.Add(StringToObject(value, options.DecimalSeparator, options.DateFormat, colDataType));
            }

            return arr;
        }

        /// <summary>
        /// Serializes a table into a FixedWidth format using the given options and encoding and returns it as a string.
        /// If no encoding is specified, it uses UTF8 encoding.
        /// </summary>
        /// <param name="fxOptions">Options for the FixedWidth file to be written.</param>
        public static void Write(DataTable table, string toFilePath, string fxOptions = "", Encoding encoding = null)
        {
            Write(table, toFilePath, PFixedWidthOptions.Parse(fxOptions), encoding);
        }
        public static void Write(DataTable table, Stream toStream, string fxOptions = "", Encoding encoding = null)
        {
            Write(table, toStream, PFixedWidthOptions.Parse(fxOptions), encoding);
        }
        /// <summary>
        /// Serializes a datatable into a FixedWidth format using the given options and encoding and writes it to a file at the specified filePath.
        /// If no encoding is specified, it uses UTF8 encoding.
        /// </summary>
        public static void Write(DataTable table, string toFilePath, PFixedWidthOptions fwOptions = null, Encoding encoding = null)
        {
            // FileMode.Create replaces an existing file.
            using (var fS = new FileStream(toFilePath, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
                Write(table, fS, fwOptions, encoding);
        }
        public static void Write(DataTable table, Stream toStream, PFixedWidthOptions fwOptions = null, Encoding encoding = null)
        {
            if (fwOptions == null)
                fwOptions = new PFixedWidthOptions();

            var pFormatProvider = new PFormatProvider(fwOptions.DecimalSeparator, fwOptions.DateFormat);

            var sw = new StreamWriter(toStream, encoding ?? Encoding.UTF8);

            // Widths come from BreakPositions, one per table column. As in Import, a column after
            // the last break runs to the end of the line, so the table may have one column more
            // than breaks, and no more.
            int totalRowLength = fwOptions.BreakPositions[fwOptions.BreakPositions.Length - 1];

            if (fwOptions.HeadersOnFirstRow)
            {
                var sb = new StringBuilder(totalRowLength);

                int i = 0;
                foreach (DataColumn column in table.Columns)
                {
                    // Each width is the distance to the previous break, so breaks 5 and 12 give
                    // widths 5 and 7.
                    int length = fieldLength(fwOptions.BreakPositions, i, column.ColumnName);
                    try
                    {
                        addFixedLength(sb, column.ColumnName, length, true);
                    }
                    catch (Exception ex)
                    {
                        // Header names must fit their width, and a longer name stops the write.
                        throw new Exception("It is not allowed to truncate Headers" + "\r\n" + ex.Message, ex);
                    }
                    validateThrowOnMultiLineValue(column.ColumnName, column.ColumnName);
                    i++;
                }
                sw.Write(sb);
            }
            bool isFirstRow = true;
            foreach (DataRow row in table.Rows)
            {
                // The line break goes before each row rather than after it, so the output has no
                // trailing newline.
                if (!isFirstRow || fwOptions.HeadersOnFirstRow)
                    sw.WriteLine();

                int i = 0;
                var sb = new StringBuilder(totalRowLength);
                foreach (DataColumn column in table.Columns)
                {
                    // DBNull is written as an all-space field.
                    object value = !row.IsNull(column) ? row[column] : null;

                    string outputValue;
                    bool failIfValueExeedsLength = false;
                    // Only double, int, float, long, decimal, short, byte and DateTime are formatted
                    // with the options and must fit their width. Other values use ToString and are
                    // cut to the width.
                    if ((value is double) || (value is int) || (value is float) || (value is long) || (value is decimal) || (value is short) || (value is byte) || (value is DateTime))
                    {
                        outputValue = string.Format(pFormatProvider, "{0}", value);
                        failIfValueExeedsLength = true;
                    }
                    else
                    {
                        outputValue = value?.ToString() ?? "";
                    }

                    validateThrowOnMultiLineValue(outputValue, column.ColumnName);

                    int length = fieldLength(fwOptions.BreakPositions, i, outputValue);
                    try
                    {
                        addFixedLength(sb, outputValue, length, failIfValueExeedsLength);
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("It is not allowed to truncate value types like numbers, dates etc." + "\r\n" + ex.Message, ex);
                    }
                    i++;
                }
                sw.Write(sb);
                isFirstRow = false;
            }
            sw.Flush();
            // A MemoryStream is left open so the caller can read it back, and other streams are
            // closed with the writer. The Flush above is needed because the writer is not disposed
            // for a MemoryStream.
            if (!(toStream is MemoryStream))
                sw.Close();
        }

        /// <summary>
        /// The width of column i: the distance to the previous break, or the value's own length
        /// for the column after the last break.
        /// </summary>
        private static int fieldLength(int[] breakPositions, int i, string value)
        {
            return (i == breakPositions.Length) ? value.Length : (i == 0) ? breakPositions[0] : breakPositions[i] - breakPositions[i - 1];
        }

        private static void addFixedLength(StringBuilder toStr, string value, int length, bool failIfValueExeedsLength = false)
        {
            if (failIfValueExeedsLength && value != null && value.Length > length)
            {
                throw new Exception(string.Format("The value '{0}' is too long to fit into a fixed length of '{1}'", value, length));
            }

            //We lock the same length as the header, so the value on the same place as Column header
            for (int i = 0; i < length; i++)
            {
                // Pads with spaces or cuts the value to exactly length. "abc" with length 5
                // becomes "abc  ", and a null value gives all spaces.
                toStr.Append((value != null && i < value.Length) ? value[i] : ' ');
            }
        }

        private static void validateThrowOnMultiLineValue(string value, string colName = "")
        {
            // Both \n and \r are rejected, because either would break the one-line-per-row layout.
            if (value.IndexOfAny(new char[] { '\n', '\r' }) > -1)
            {
                throw new Exception("The Fixed Width format does not support multi-line values." +
                "\r\n" + "The column '" + colName + "' contains the following value:" + "\r\n'" + value + "'");
            }
        }
    }
}
