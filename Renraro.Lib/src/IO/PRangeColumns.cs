using NativeExcel;
using System;
using System.Linq;

namespace Renraro.IO
{
    /// <summary>
    /// Parses the column part of a context. Letters such as "B:E" select sheet columns. Numbers
    /// such as "2:10" select sheet rows and switch to vertical headers.
    /// </summary>
    public class PRangeColumns
    {
		/// <summary>
		/// The marker defines if the header are verticaly oriented in a File
		/// </summary>
        public bool IsVerticalyOriented { get; private set; }
        public string FirstColumn = "";
        public string LastColumn = "";
        public int FirstRowIndex;
        /// <summary>
        /// 0 means no last row was given, so it is searched for in the sheet.
        /// </summary>
        public int lastRow;
        public PRangeColumns(string context)
        {
            string[] marker = context.Split(':');
            for (int i = 0; i < marker.Length; i++)
            {
                readColumnContext(marker, i);
            }
        }

        private void readColumnContext(string[] marker, int i)
        {
            bool isNumber;
            PExcel2Options.ParseNumber(marker[i], out isNumber);
            if (!isNumber)
            {
                if (i == 0)
                {
                    FirstColumn = marker[i];
                }
                if (i == 1)
                {
                    LastColumn = marker[i];
                }
            }
            else
            {
                // Any numeric part marks the headers as vertical, even when the other part is
                // letters.
                IsVerticalyOriented = true;
                int index = int.Parse(marker[i]);
                // Row numbers start at 1, so 0 is rejected.
                if (index == 0)
                    showWrongFormatMessage();

                if (i == 0)
                {
                    FirstRowIndex = index;
                }
                if (i == 1)
                {
                    lastRow = index;
                }
            }
        }

        /// <summary>
        /// Converts a range name to number index
        /// C as an example returns 3
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static int GetColumnNumber(string name)
        {
            int number = 0;
            int pow = 1;
            for (int i = name.Length - 1; i >= 0; i--)
            {
                // This is base 26 with no zero digit: "AB" = 1*26 + 2 = 28. Only upper-case A to Z
                // map correctly, and an empty name gives 0.
                number += (name[i] - 'A' + 1) * pow;
                pow *= 26;
            }

            return number;
        }

        /// <summary>
        /// Convert from name index to number
        /// </summary>
        /// <returns></returns>
        public int GetFirstColumnAsIndex()
        {
            return GetColumnNumber(this.FirstColumn);
        }
        public int GetLastColumnAsIndex()
        {
            return GetColumnNumber(this.LastColumn);
        }

        /// <summary>
        /// If the last column isn't predefined - we need to find the last used one
        /// </summary>
        /// <param name="sheet">Sheet to look for</param>
        /// <returns>A string with a column name</returns>
        public static string GetLastUsedColumnName(NativeExcel.IWorksheet sheet)
        {
            string lastColumn = sheet.UsedRange.Columns.Cast<NativeExcel.Core.CellRange>().Last().Address();
            // Index 1 of the address split on '$' is taken as the column letters.
            var resultColumn = (lastColumn.Split('$')[1]);
            return resultColumn;
        }

        static void showWrongFormatMessage()
        {
            throw new PUserException("Column section in a selection context can not be with value 0");
        }

    }
}
