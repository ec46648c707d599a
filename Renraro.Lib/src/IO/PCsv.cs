/*
 * Reads delimited text into a DataTable and writes a DataTable out as delimited text. On import,
 * readAsLines joins physical lines into records while a qualifier is still open, and
 * splitToObjects cuts each record into values. The first record fixes the column count and names,
 * and ToTypedDataTable converts the object-typed columns last. Quoted or non-numeric fields stay
 * strings, while the rest go through StringToObject with the column's configured type. On export,
 * numbers and dates are formatted with PFormatProvider and other values pass through qualifyValue.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;

using FileAccess = System.IO.FileAccess;
using FileMode = System.IO.FileMode;
using FileNotFoundException = System.IO.FileNotFoundException;
using FileShare = System.IO.FileShare;
using Stream = System.IO.Stream;
using StreamReader = System.IO.StreamReader;

namespace Renraro.IO
{
  public class PCsv : PTextBase
  {
    const char DEFAULT_QUALIFIER = '"';

    public static DataTable Select(string fromFilePath, string csvOptions, string columnsType, Encoding encoding = null)
    {
      var options = PCsvOptions.Parse(csvOptions, columnsType);
      return Import(fromFilePath, options, encoding);
    }

    public static DataTable Select(Stream fromStream, string csvOptions, string columnsType, Encoding encoding = null)
    {
      var options = PCsvOptions.Parse(csvOptions, columnsType);
      return Import(fromStream, options, encoding);
    }

    public static DataTable Import(string fromFilePath, PCsvOptions csvOptions = null, Encoding encoding = null)
    {
      DataTable data;
      // FileShare.ReadWrite lets the file be opened while another process still writes to it; the
      // stream is disposed once the table is built.
      using (var fs = new FileStream(fromFilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
        data = Import(fs, csvOptions, encoding);
      return data;
    }

    public static DataTable Import(Stream fromStream, PCsvOptions csvOptions = null, Encoding encoding = null)
    {
      if (csvOptions == null)
        csvOptions = new PCsvOptions();

      // The default is written into the caller's options object, so passing that same object to
      // Write afterwards makes qualifyValue wrap every header name and non-empty text value in
      // qualifiers.
      csvOptions.Qualifier = csvOptions.Qualifier ?? DEFAULT_QUALIFIER;

      DataTable dt = new DataTable("Data");
      // Disposing the StreamReader at the end also closes the passed stream.
      encoding = encoding ?? DetectEncoding(fromStream);
      using (StreamReader sr = new StreamReader(fromStream, encoding))
      {
        bool bFirst = true;
        // Counts data rows, not physical lines: with a header the first data record is 1, and a
        // record spanning several lines counts once.
        int rowNum = 1;

        var linesOfText = readAsLines(sr, csvOptions.Qualifier.Value);
        foreach (string line in linesOfText)
        {
          List<object> dr = splitToObjects(line, csvOptions);
          // Only the first record decides the columns. Without HeadersOnFirstRow they are named
          // Col1, Col2 and so on, and the record is also kept as data. With it, each value with
          // its qualifiers trimmed becomes a name and the record is skipped.
          if (bFirst)
          {
            for (var i = 0; i < dr.Count; i++)
            {
              var columnName = !csvOptions.HeadersOnFirstRow
                ? "Col" + (i + 1)
                : cleanseValue(dr[i], csvOptions.Qualifier.Value)?.ToString() ?? "";

              dt.Columns.Add(columnName, typeof(object));
            }
            bFirst = false;

            if (csvOptions.HeadersOnFirstRow)
              continue;
          }

          // A blank line splits into an empty list and so fails this check.
          if (dr.Count != dt.Columns.Count)
            throw new PUserException(
              $"ERROR in data: Line ({rowNum}) - Number of columns in datarow " +
              $"({dr.Count}) does not match number of header columns ({dt.Columns.Count})");

          dt.Rows.Add(dr.ToArray());
          rowNum++;
        }
      }

      return ToTypedDataTable(dt);
    }

    /// <summary>
    /// Trims every leading and trailing qualifier from strings only; other objects pass through.
    /// Example: a header field written as three quotes, Name, three quotes arrives from
    /// splitToObjects as "Name" and leaves as Name.
    /// </summary>
    private static object cleanseValue(object data, char qualifier = DEFAULT_QUALIFIER)
    {
      if (data.GetType() == typeof(string))
        data = data.ToString().TrimStart(qualifier).TrimEnd(qualifier);
      return data;
    }

    /// <summary>
    /// Each qualifier flips the open state, so an escaped pair leaves it unchanged and an odd count
    /// carries the record onto the next line. Example: the lines a,"x and y",b become one record
    /// with Environment.NewLine between x and y. ReadLine drops the original line ending, so \n and
    /// \r\n inside a field both come back as Environment.NewLine.
    /// </summary>
    private static List<string> readAsLines(StreamReader sr, char qualifier = DEFAULT_QUALIFIER)
    {
      var list = new List<string>();

      var openingQualifierHasBeenSeen = false;
      var sb = new StringBuilder();
      var lineNumber = 0;
      while (!sr.EndOfStream)
      {
        var line = sr.ReadLine();
        lineNumber++;

        foreach (var chr in line)
          if (chr == qualifier)
            openingQualifierHasBeenSeen = !openingQualifierHasBeenSeen;

        sb.Append(line);

        if (openingQualifierHasBeenSeen == false)
        {
          list.Add(sb.ToString());
          sb.Length = 0; // remove all
        }
        else
        {
          sb.Append(Environment.NewLine);
        }
      }

      // lineNumber is the last line read, not the line where the unclosed qualifier began.
      if (openingQualifierHasBeenSeen)
        throw new Exception($"Missing end-qualifier on line: {lineNumber}");

      return list;
    }
    
    /// <summary>
    /// A delimiter ends a field only outside quotes, a doubled qualifier inside quotes yields one
    /// qualifier, and any qualifier or non-numeric character makes the field a string. Example with
    /// ',': 1,"a", gives StringToObject("1"), then "a", then StringToObject("") for the empty field
    /// after the trailing delimiter.
    /// </summary>
    private static List<object> splitToObjects(string strList, PCsvOptions csvOptions)
    {
      bool bAsString = false;

      StringBuilder part = new StringBuilder();
      List<object> returnList = new List<object>();
      bool isInQuotedString = false;
      int idx = 0;
      for (int i = 0; i < strList.Length; i++)
      {
        if (strList[i] != csvOptions.Delimiter || isInQuotedString)
        {
          // Check for "" which is an escaped quotation in the string
          if (isInQuotedString && strList[i] == csvOptions.Qualifier && strList.Length > i + 1 && strList[i + 1] == csvOptions.Qualifier)
          {
            i++;
            appendChar(part, strList[i], ref bAsString);
          }
          // Check if there was a start or end of a quoted string
          else if (strList[i] == csvOptions.Qualifier)
          {
            bAsString = true;
            isInQuotedString = !isInQuotedString;
          }
          else
          {
            appendChar(part, strList[i], ref bAsString);
          }
        }
        else
        {
          if (part.Length >= 0)
          {
            PFixedWidthOptions.ColumnType colType;
            if (!csvOptions.ColumnsType.TryGetValue(idx, out colType))
              colType = PFixedWidthOptions.ColumnType.A;

            // Only unquoted fields made of digits and . , + - reach StringToObject, typed by
            // zero-based column index or A (automatic) when not configured. An empty field between
            // delimiters takes this path with "".
            if (bAsString)
              returnList.Add(part.ToString());
            else
              returnList.Add(StringToObject(part.ToString(), csvOptions.DecimalSeparator, csvOptions.DateFormat, colType));
          }

          part.Length = 0;
          bAsString = false;
          idx += 1;
        }
      }

      // Finish off left-overs after loop is done
      if (part.Length > 0 || bAsString)
      {
        PFixedWidthOptions.ColumnType colType;
        if (!csvOptions.ColumnsType.TryGetValue(idx, out colType))
          colType = PFixedWidthOptions.ColumnType.A;

        if (bAsString)
          returnList.Add(part.ToString());
        else
          returnList.Add(StringToObject(part.ToString(), csvOptions.DecimalSeparator, csvOptions.DateFormat, colType));
      }
      else if (strList.Length > 0 && strList[strList.Length - 1] == csvOptions.Delimiter)
      {
        PFixedWidthOptions.ColumnType colType;
        if (!csvOptions.ColumnsType.TryGetValue(idx, out colType))
          colType = PFixedWidthOptions.ColumnType.A;

        returnList.Add(StringToObject(string.Empty, csvOptions.DecimalSeparator, csvOptions.DateFormat, colType));
      }

      return returnList;
    }

    private static void appendChar(StringBuilder part, char chr, ref bool asString)
    {
      // Spaces count as non-numeric, so " 12" stays a string while "12" goes to StringToObject.
      var isNumeric = char.IsDigit(chr) || chr == '.' || chr == ',' || chr == '+' || chr == '-';
      if (!isNumeric)
        // we have a string with a ", in the middle of it (should be escaped)
        // so, we need to treat the whole string as a string, else it will appear as a object
        asString = true;

      part.Append(chr);
    }

    public static void Write(DataTable table, string toFilePath, string csvOptions = "", Encoding encoding = null)
    {
      var options = PCsvOptions.Parse(csvOptions, "");
      Write(table, toFilePath, options, encoding);
    }

    public static void Write(DataTable table, Stream toStream, string csvOptions = "", Encoding encoding = null)
    {
      var options = PCsvOptions.Parse(csvOptions, "");
      Write(table, toStream, options, encoding);
    }

    public static void Write(DataTable table, string toFilePath, PCsvOptions csvOptions = null, Encoding encoding = null)
    {
      // FileMode.Create truncates an existing file, and FileShare.None keeps other openers out
      // until writing ends.
      using (var fs = new FileStream(toFilePath, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
        Write(table, fs, csvOptions, encoding);
    }

    public static void Write(DataTable table, Stream toStream, PCsvOptions csvOptions = null, Encoding encoding = null)
    {
      if (csvOptions == null)
        csvOptions = new PCsvOptions();

      var nfi = new PFormatProvider(csvOptions.DecimalSeparator, csvOptions.DateFormat);

      StreamWriter sw = new StreamWriter(toStream, encoding ?? Encoding.UTF8);

      bool bFirst = true;
      if (csvOptions.HeadersOnFirstRow)
      {
        foreach (DataColumn dc in table.Columns)
        {
          if (!bFirst)
            sw.Write(csvOptions.Delimiter);

          sw.Write(qualifyValue(dc.ColumnName, csvOptions.Delimiter, csvOptions.Qualifier));
          bFirst = false;
        }
      }

      bool bFirstRow = true;

      foreach (DataRow dr in table.Rows)
      {
        // A line break precedes each row instead of following it, so the output has no trailing
        // newline; the first row gets one only after a header line.
        if (!bFirstRow || csvOptions.HeadersOnFirstRow)
          sw.WriteLine();

        bFirst = true;
        foreach (DataColumn dc in table.Columns)
        {
          if (!bFirst)
            sw.Write(csvOptions.Delimiter);

          // Null cells write nothing, leaving adjacent delimiters. qualifyValue leaves an empty
          // string unquoted, so null and empty text look alike in the file.
          if (!dr.IsNull(dc))
          {
            var value = dr[dc];
            string strValue;

            // These types are written unqualified through the format provider built from the
            // options' decimal separator and date format.
            if (value is double || value is int || value is float || value is long || value is decimal || value is short || value is byte || value is DateTime)
              strValue = string.Format(nfi, "{0}", value);
            else
            {
              strValue = value?.ToString() ?? "";
              if (!string.IsNullOrEmpty(strValue))
                strValue = qualifyValue(strValue, csvOptions.Delimiter, csvOptions.Qualifier);
            }

            if (!string.IsNullOrEmpty(strValue))
              sw.Write(strValue);
          }

          bFirst = false;
        }

        bFirstRow = false;
      }

      // Closing the writer also closes the stream, so only a MemoryStream is left open for the
      // caller to read back after the flush.
      sw.Flush();

      if (!(toStream is MemoryStream))
        sw.Close();
    }

    /// <summary>
    /// Will delimit text with qualifier, if a qualifier is given or if any of the folloing is true:
    ///   1. It contains the delimiter (',')
    ///   2. It contains the qualifier (some sort of quotation-mark usually ['"']
    ///   3. It contains a linefeed ['\n']
    /// Qualifiers inside a text with qualifier surrounding it, will be dublicated.
    /// </summary>
    private static string qualifyValue(string valueStr, char delimiter = ',', char? qualifier = null)
    {
      if (string.IsNullOrEmpty(valueStr))
        return valueStr;

      // Example with ',' and no qualifier: abc stays abc, while say "hi", ok holds the delimiter
      // and a quote and becomes "say ""hi"", ok". With a qualifier set, abc becomes "abc" as well.
      var containsSomethingSpecial = valueStr.IndexOfAny(new[] { delimiter, qualifier.HasValue ? qualifier.Value : DEFAULT_QUALIFIER, '\n', '\r' }) > -1;
      if (containsSomethingSpecial)
      {
        if (!qualifier.HasValue)
        {
          qualifier = DEFAULT_QUALIFIER;
        }

        valueStr = valueStr.Replace($"{qualifier}", $"{qualifier}{qualifier}");
      }

      if (qualifier.HasValue)
        valueStr = $"{qualifier.Value}{valueStr}{qualifier.Value}";

      return valueStr;
    }
  }
}
