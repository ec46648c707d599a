/*
 * Guesses where the header row and the first data row of an imported worksheet lie. It scores up
 * to fifty rows of the used range as possible headers, then scans below the best one for the first
 * non-empty row. The stream overload loads the workbook and passes the worksheet at index 1 to the
 * worksheet overload. Both results are sheet row numbers, or null when no guess can be made.
 */
using NativeExcel;
using Lorviro.Dal;
using System;
using System.IO;

namespace Renraro.ImporterStandardItems
{
    public static class ExcelSuggestRowsUtil
    {
        private static int maxRowsToLookAhead = 50;

        public static void GetSuggestedHeaderAndFirstDataRows(Stream stream, ICFeatures featureCache, out int? headerRow, out int? firstDataRow)
        {
            var workBook = IO.PExcelFactory.LoadWorkbookFromStream(stream);
            var worksheet = workBook.Worksheets[1];

            GetSuggestedHeaderAndFirstDataRows(worksheet, featureCache, out headerRow, out firstDataRow);
        }

        public static void GetSuggestedHeaderAndFirstDataRows(IWorksheet worksheet, ICFeatures featureCache, out int? headerRow, out int? firstDataRow)
        {
            headerRow = null;
            firstDataRow = null;

            int usedRangeRowStart = worksheet.UsedRange.Row;
            // Loop indices count from the start of the used range, and adding this offset turns
            // them into sheet rows. For example, a used range starting at sheet row 3 gives offset
            // 2, so relative row 1 is sheet row 3.
            int usedRangeRowOffset = usedRangeRowStart - 1;

            int? bestHeaderRow = null;
            int? bestHeaderPoints = null;

            for (int checkRowNo = 1; checkRowNo <= Math.Min(worksheet.UsedRange.Rows.Count, ExcelSuggestRowsUtil.maxRowsToLookAhead); checkRowNo++)
            {
                // score this row as header row
                int thisRowPoints = 0;
                for (int currentColumnNo = 1; currentColumnNo <= worksheet.UsedRange.Columns.Count; currentColumnNo++)
                {
                    IRange cell = worksheet.UsedRange[checkRowNo, currentColumnNo];

                    int cellPoints = getHeaderPointsForCell(cell, featureCache);

                    thisRowPoints += cellPoints;
                }

                // The strict comparison keeps the earliest row when scores tie. For example, a row
                // with three recognized header names and two empty cells scores 3*2 - 2 = 4.
                if (bestHeaderPoints == null || thisRowPoints > bestHeaderPoints.Value)
                {
                    bestHeaderPoints = thisRowPoints;
                    bestHeaderRow = checkRowNo;
                }
            }

            // This stays null only when the used range has no rows, because the scoring loop then
            // never sets a best row.
            headerRow = bestHeaderRow + usedRangeRowOffset;

            if (headerRow != null)
            {
                // Guess next filled row as data start row.
                int currentRowNo = headerRow.Value + 1;
                // The search starts at the sheet row after the header and may run up to min(used
                // rows, 50) rows further, while isRowEmpty receives row numbers relative to the
                // used range. For example, a header at sheet row 5 with offset 2 and 10 used rows
                // checks sheet rows 6 to 16.
                int checkRowMaxNo = currentRowNo + Math.Min(worksheet.UsedRange.Rows.Count, maxRowsToLookAhead);
                while (currentRowNo <= checkRowMaxNo && isRowEmpty(worksheet, currentRowNo - usedRangeRowOffset))
                {
                    currentRowNo++;
                }

                if (currentRowNo > checkRowMaxNo)
                {
                    firstDataRow = null;
                }
                else
                {
                    firstDataRow = currentRowNo;
                }
            }
            else
            {
                firstDataRow = null;
            }
        }

        /// <summary>
        /// A recognized header name adds 2, and an empty cell or unrecognized text each subtracts
        /// 1. Rows of blanks or unrelated text therefore score below rows of known column names.
        /// </summary>
        private static int getHeaderPointsForCell(IRange cell, ICFeatures featureCache)
        {
            if (isCellEmpty(cell))
            {
                return -1;
            }

            var headerText = cell.Value.ToString();

            bool makesSense = StandardColumnNameUtil.DoesColumnNameMakeSenseForImport(featureCache, headerText);
            if (makesSense)
            {
                return 2;
            }

            return -1;
        }

        private static bool isRowEmpty(IWorksheet worksheet, int currentRowNo)
        {
            for (int currentColumnNo = 1; currentColumnNo <= worksheet.UsedRange.Columns.Count; currentColumnNo++)
            {
                IRange cell = worksheet.UsedRange[currentRowNo, currentColumnNo];
                if (!isCellEmpty(cell))
                {
                    return false;
                }
            }

            return true;
        }

        private static bool isCellEmpty(IRange cell)
        {
            var isEmpty = cell.Value == null || (cell.Value).ToString() == "";
            return isEmpty;
        }

    }
}
