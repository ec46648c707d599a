/*
 * Helpers for reading text data. DetectEncoding peeks at the start of a stream, ToTypedDataTable
 * turns a table of loosely typed cells into one with a single type per column, and StringToObject
 * converts one text cell into a date, number or string.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using Renraro.Lib.Exceptions;

namespace Renraro.IO
{
    public class PTextBase
    {
        public static Encoding DetectEncoding(Stream stream)
        {
            ArgumentValidation.ThrowIfNull(stream, nameof(stream));
            
            long position= stream.Position;
         
            try
            {
                // Only a byte-order mark changes the result; without one, Encoding.Default is
                // returned. leaveOpen true and the finally block hand the stream back unclosed at
                // its old position, so the stream must be seekable.
                using (var reader= new StreamReader(stream, Encoding.Default, true, 4, true))
                {
                    reader.Read();
                    return reader.CurrentEncoding;
                }
            }
            finally
            {
                stream.Position = position;
            }
        }

        
        public static DataTable ToTypedDataTable(DataTable inTable)
        {
            DataTable dt = new DataTable(inTable.TableName);

            for (int i = 0; i < inTable.Columns.Count; i++)
            {
                Type colType = null;

                for (int j = 0; j < inTable.Rows.Count; j++)
                {
                    DataRow row= inTable.Rows[j];
                    
                    Type valueType= PExcel.GetType(colType, row[i]);

                    if (valueType == null)
                        continue;
                    
                    // The first typed value sets the column type. A later value of another type
                    // turns the column into string, and scanning stops because string is final.
                    if (colType == null)
                        colType= valueType;

                    else if (valueType != colType)
                        colType= typeof(string);

                    if (colType == typeof(string))
                        break;
                }

                // A column with no typed value at all becomes object.
                if (colType == null)
                    colType= typeof(object);

                dt.Columns.Add(new DataColumn(inTable.Columns[i].ColumnName, colType));
            }

            for (int i = 0; i < inTable.Rows.Count; i++)
            {
                DataRow row = dt.NewRow();
                DataRow inRow = inTable.Rows[i];

                for (int j = 0; j < inTable.Columns.Count; j++)
                {
                    object value= inRow[j];
                    
                    if (value != null)
                    {
                        string text= value?.ToString() ?? "";
                        // Values whose text is empty are not copied, which leaves DBNull in the
                        // new row.
                        if (text != "")
                            row[j] = value;
                    }
                }
                dt.Rows.Add(row);
            }

            // Marks every copied row as unchanged.
            dt.AcceptChanges();

            return dt;
        }

        public static object StringToObject(string value, char decimalSeparator, string dateFormat, PFixedWidthOptions.ColumnType columntype= PFixedWidthOptions.ColumnType.A)
        {
            // Trim quotes
            value = value.TrimStart('\"').TrimEnd('\"');

            DateTimeFormatInfo dateFormatter= new CultureInfo("en-US", false).DateTimeFormat;

            // Dates are tried first, only when the column type includes D, with the exact
            // dateFormat under en-US.
            if (columntype.HasFlag(PFixedWidthOptions.ColumnType.D) && DateTime.TryParseExact(value, dateFormat, dateFormatter, DateTimeStyles.None, out var dateTime))
                return dateTime;

            // A comma separator parses numbers as da-DK, and anything else as en-US.
            // NumberStyles.Float allows no grouping, so with '.' the text 3,5 fails and stays a
            // string, while with ',' it becomes 3.5.
            string culture= decimalSeparator == ',' ? "da-DK" : "en-US";
            NumberFormatInfo numberFormatter= new CultureInfo(culture, false).NumberFormat;

            if (columntype.HasFlag(PFixedWidthOptions.ColumnType.N) && double.TryParse(value, NumberStyles.Float, numberFormatter, out var number))
                return number;

            return value;
        }
    }
}
