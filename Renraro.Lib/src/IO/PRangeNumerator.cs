using NativeExcel;
using System;
using System.Linq;

namespace Renraro.IO
{
    /// <summary>
    /// Reads content and section context information
    /// </summary>
    public class PRangeNumerator
    {
        private bool isHeaderContext = false;
        /// <summary>
        /// Section starting positioner
        /// For Header this property also represents a start position of a column
        /// in a horizontally oriented file
        /// </summary>
        public int Offset { get; private set; }
        public int Limit { get; private set; }

        public PRangeNumerator(string contextPart, bool isHeaderContext)
        {
            // -1 marks that no count was given, so the end of the section is searched for in the
            // sheet.
            Limit = -1;

            this.isHeaderContext = isHeaderContext;
            setPublicProperties(contextPart);
        }

        /// <summary>
        /// Split initial setting and save it into Positions
        /// </summary>
        /// <param name="excelOption">section definition string </param>
        private void setPublicProperties(string excelOption)
        {
            // The context is "offset" or "offset:count", and every part must be numeric. For
            // example, "2:5" gives Offset 2 and Limit 4.
            string[] context = excelOption.Split(':');
            var caption = isHeaderContext ? "header" : "data";
            for (int i = 0; i < context.Length; i++)
            {
                bool isNumber;
                PExcel2Options.ParseNumber(context[i], out isNumber);

                if (!isNumber)
                {
                    showWrongFormatMessage(caption);
                }

                if (i == 0)
                {
                    Offset = int.Parse(context[i]);
                }
                else if (i == 1 && context[i] != "0")
                {
                    // Limit is stored as the count minus one so that adding it to a start row
                    // gives the inclusive end row.
                    Limit = int.Parse(context[i]) - 1;
                }
                else
                {
                    // A second part of "0", or any third part, is rejected here.
                    showWrongFormatMessage(caption);
                }
            }
        }

        /// <summary>
        /// First part of positions for header and data range starts with Offset
        /// </summary>
        /// <param name="workSheet">Sheet name to read data from, defines from starting position</param>
        /// <returns>Start position of a header or a data section</returns>
        public int GetStartRowPosition(IWorksheet workSheet)
        {
            // Offset rows are skipped before the section starts. Offset 0 starts at row 1 and
            // offset 2 starts at row 3.
            return 1 + Offset;
        }

        /// <summary>
        /// Find if there is no more populated rows and 
        /// return last row as a last data value
        /// </summary>
        /// <param name="worksheet">Sheet name to read data from, defines last position</param>
        /// <param name="firstX">Start Column index</param>
        /// <param name="firstY">Start Row index</param>
        /// <returns></returns>
        public int LastPopulatedRowColumnIndex(IWorksheet worksheet, int firstX, int firstY)
        {
            // The last used address is split on '$', and index 2 is taken as the row number.
            int lastColumnIndex = int.Parse
                (
                     worksheet.UsedRange.Columns
                    .Cast<NativeExcel.Core.CellRange>()
                    .Last()
                    .Address()
                    .Split('$')[2]
                );

            int limitPosition = this.Limit == -1 ? 0 : this.Limit;
            var singleColumn = (NativeExcel.Core.CellRange)worksheet.Range[firstY + limitPosition, firstX, lastColumnIndex, firstX];
            int lastSoloIndexPos = 0;
            // Only one column is scanned. The first empty cell ends the scan, so a gap closes the
            // section even if filled cells follow.
            foreach (NativeExcel.Core.CellRange item in singleColumn.Cast<NativeExcel.Core.CellRange>())
            {
                if (item.Value == null || item.Value.ToString() == "")
                {
                    break;
                }
                else
                {
                    lastSoloIndexPos = int.Parse(item.Address().Split('$')[2]);
                }
            }
            // This is 0 when the first scanned cell is already empty.
            return lastSoloIndexPos;
        }

        /// <summary>
        /// To find how much rows we have to read
        /// </summary>
        /// <param name="sheet">Excel worksheet to read from</param>
        /// <param name="correctPositioner">Start position</param>
        /// <returns></returns>
        public int FindLastPopulatedRowIndex(NativeExcel.IWorksheet sheet, int correctPositioner)
        {
            correctPositioner += Offset;
            int dataLen = 0;
            for (int i = correctPositioner + 1; i <= sheet.UsedRange.Rows.Count; i++)
            {
                string content = "";
                // A row counts as populated if any used column holds a value. The first fully
                // empty row ends the count.
                for (int j = 1; j <= sheet.UsedRange.Columns.Count; j++)
                {
                    content += sheet.UsedRange[i, j].Value ?? "";
                }

                if (content == "")
                    break;
                else
                    dataLen++;
            }
            // With start 1, Offset 0, rows 2 to 4 filled and row 5 empty, this returns 4.
            return dataLen + correctPositioner;
        }

        static void showWrongFormatMessage(string caption)
        {
            // Throwing stops construction on a malformed context.
            throw new PUserException("Wrong " + caption + " format in a context.");
        }
    }
}
