using NativeExcel;
using Renraro.Lib.Exceptions;
using System;

namespace Renraro.IO
{
    /// <summary>
    /// Holds coordinates of the Range selection in Excel.
    /// x - index of a row
    /// y - index of a column
    /// </summary>
    internal class PExcel2RangeCoordinates
    {
        private readonly PExcel2Options options;
        private readonly IWorksheet sheet;
        public int FirstX { get; private set; }
        public int SecondX { get; private set; }
        public int FirstY { get; private set; }
        public int SecondY { get; private set; }

        readonly int valueOne = 1;

        public PExcel2RangeCoordinates(NativeExcel.IWorksheet sheet, PExcel2Options options)
        {
            this.options = options;
            this.sheet = sheet;
            setColumnHeaderCoordinates();
        }
        public PExcel2RangeCoordinates(int firstX, int firstY, int secondX, int secondY)
        {
            this.FirstX = firstX;
            this.FirstY = firstY;
            this.SecondX = secondX;
            this.SecondY = secondY;
        }
        
        /// <summary>
        /// Get header starting positions and save it in corresponding properties
        /// </summary>
        private void setColumnHeaderCoordinates()
        {
            int columnPositioner =  PRangeColumns.GetColumnNumber(this.options.Columns.FirstColumn);
            // When no last column is given, this falls back to the last used column of the sheet.
            int lastColumn = PRangeColumns.GetColumnNumber(this.getLastColumnIndex());

            FirstX = options.Header.GetStartRowPosition(sheet);
            // In vertical mode, Y holds sheet rows and X holds sheet columns until
            // OrderRangeCoordinates swaps them.
            FirstY = options.Columns.IsVerticalyOriented ? options.Columns.FirstRowIndex : columnPositioner;

            // A header Limit of 0 or -1 gives a single header row. "0:2" gives Limit 1, so rows 1
            // and 2.
            SecondX = FirstX + (options.Header.Limit > 0 ? options.Header.Limit : 0);
            SecondY = options.Columns.IsVerticalyOriented ? getLastRowIndex() : lastColumn;

            checkForOutOfRangeException();
        }

        /// <summary>
        /// First header row shouldn't be smaller that first column position
        /// </summary>
        private void checkForOutOfRangeException()
        {
            // Fails when the start column, or the start row in vertical mode, lies after the end.
            if (FirstY > SecondY)
            {
                throw new PUserException("The Range for specified column/s in a context does not egxist.");
            }
        }
        private void setDataCoordinates()
        {
            // The header start row is kept so that data rows can be counted from it.
            var tempNumber = FirstX;

            // Data starts after the last header row plus the data offset. With header rows 1 to 2,
            // offset 0 gives data from row 3 and offset 1 from row 4.
            FirstX = SecondX + options.Data.Offset + valueOne;
            SecondX = setSecondXData(tempNumber);
        }

        /// <summary>
        /// Returns the coordinates in sheet order,
        /// swapped when the columns are vertically oriented
        /// </summary>
        public PExcel2RangeCoordinates OrderRangeCoordinates()
        {
            if (!this.options.Columns.IsVerticalyOriented)
                return this;
            else
                return new PExcel2RangeCoordinates(FirstY, FirstX, SecondY, SecondX);
        }

        public PExcel2RangeCoordinates OrderDataRangeCoordinates()
        {
            setDataCoordinates();
            return this.OrderRangeCoordinates();
        }

        /// <summary>
        /// Defines what to do, if there is no Data (E:E)
        /// or if there are no predefined Column Header
        /// </summary>
        /// <returns></returns>
        private string getLastColumnIndex()
        {
            if (options.Columns.LastColumn != "")
                return options.Columns.LastColumn;
            else
                return PRangeColumns.GetLastUsedColumnName(sheet);
        }

        /// <summary>
        /// In case when there were no predefined coordinates (A:5) (B:10)
        /// We have to search for it
        /// </summary>
        /// <returns></returns>
        private int getLastRowIndex()
        {
            // A last row of 0 means none was given, so it is found by scanning the sheet.
            if (options.Columns.lastRow == 0)
            {
                return options.Header.LastPopulatedRowColumnIndex(sheet, FirstX, FirstY);
            }
            else
                return options.Columns.lastRow;
        }

        /// <summary>
        /// Find and set the range coordinates based on
        /// Reading direction (vertical or horizontal)
        /// Data the predefined range and the other properties from Excel configuration
        /// </summary>
        /// <param name="corectPositioner">Predefined FirstY as a default</param>
        /// <returns></returns>
        private int setSecondXData(int corectPositioner)
        {
            if (options.Columns.IsVerticalyOriented)
                return PRangeColumns.GetColumnNumber(getLastColumnIndex());
            else
            {
                // A data Limit fixes the end: "0:10" gives Limit 9, which is ten rows from FirstX.
                // Without a Limit, rows are counted until the first empty one.
                if (options.Data.Limit != -1)
                    return FirstX + options.Data.Limit;
                else
                    return options.Data.FindLastPopulatedRowIndex(sheet, corectPositioner);
            }
        }
    }
}
