/*
 * Parses a selection context of the form "{Sheet(s)}/{Column(s)}/{Headers}/{Data}" for reading,
 * and its parameterless form serves plain Import. The sheet part may be written as "sheet[x]", in
 * which case only x is kept. Empty parts default to sheet "1", columns "A" and header and data
 * numerators built from "0". Unlike the export options, any context that fails the pattern throws,
 * including an empty one.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using Renraro.Extensions.Xml;
using Renraro.Utils;
using System.IO.Packaging;
using System.Text.RegularExpressions;

namespace Renraro.IO
{
    public class PExcel2Options
    {
        public string Title;
        public string Sheets { get; }
        public PRangeColumns Columns { get; }
        public PRangeNumerator Header { get; }
        public PRangeNumerator Data { get; }
        public string Context { get; }
        private object Key { get; }
        /// <summary>
        /// Read by import: when true, row 1 supplies column names and data starts on row 2.
        /// </summary>
        public bool HeadersOnFirstRow = true;
        /// <summary>
        /// Static and assignable, so a change applies to every later import.
        /// </summary>
        public static string MissingColumnMessage = "<Missing column name>";

        public PExcel2Options()
        {

        }

        public PExcel2Options(string context, string key = null)
        {

            this.Context = context;
            this.Key = key;

            var regExContext = new Regex(@"(.*)\/(.*)\/(.*)\/(.*)");

            // Unanchored: "sheet[2]" yields "2", and "Sales" fails to match and is kept as
            // written.
            var regExSheets = new Regex(@"sheet\[(.*)\]");

            var context2 = regExContext.Match(context);
            if (context2.Success)
            {
                this.Sheets = context2.Groups[1].ToString();
                var sheets = regExSheets.Match(this.Sheets);
                string sheetsString = sheets.Groups[1].ToString();

                string columnsString = context2.Groups[2].ToString();

                string headerString = context2.Groups[3].ToString();

                string dataString = context2.Groups[4].ToString();

                this.Sheets = setSheetsString(this.Sheets, sheetsString, sheets.Success);
                this.Columns = setColumnProperties(columnsString);
                this.Header = setHeaderProperties(headerString);
                this.Data = setDataProperties(dataString);
            }
            else
            {
                throw new PUserException("Wrongly formated selection context, format syntax: {Sheet(s)}/{Column(s)}/{Headers}/{Data}");
            }

        }

        /// <summary>
        /// An empty sheet part gives "1". "sheet[3]" gives "3", and "sheet[]" also gives "1". Any
        /// text without the sheet[...] form is returned unchanged.
        /// </summary>
        private static string setSheetsString(string sheets, string sheetsString, bool succes)
        {
            if (sheets == string.Empty)
            {
                return "1";
            }
            if (succes)
            {
                if (!string.IsNullOrEmpty(sheetsString))
                {
                    return sheetsString;
                }
                return "1";
            }
            return sheets;
        }

        /// <summary>
        /// The second argument is false here and true for the header part. An empty data part falls
        /// back to "0".
        /// </summary>
        private static PRangeNumerator setDataProperties(string dataString)
        {
            if (dataString != string.Empty)
            {
                return new PRangeNumerator(dataString, false);
            }
            return new PRangeNumerator("0", false);
        }

        private static PRangeNumerator setHeaderProperties(string headerString)
        {
            if (headerString != string.Empty)
            {
                return new PRangeNumerator(headerString, true);
            }
            return new PRangeNumerator("0", true);
        }

        /// <summary>
        /// An empty columns part falls back to "A".
        /// </summary>
        private static PRangeColumns setColumnProperties(string columnsString)
        {
            if (columnsString != string.Empty)
            {
                return new PRangeColumns(columnsString);
            }
            return new PRangeColumns("A");
        }

        /// <summary>
        /// Returns 0 with isValueANumber false when the text is not an integer.
        /// </summary>
        public static int ParseNumber(string sheetValue, out bool isValueANumber)
        {
            isValueANumber = int.TryParse(sheetValue, out var sheet);
            return sheet;
        }
    }
}
