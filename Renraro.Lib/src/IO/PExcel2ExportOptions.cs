/*
 * Parses an export context of the form "{Sheet}/{StartCell}/{Mode}/{Direction}" into typed
 * settings. Empty parts get defaults: sheet "1", start A1, insert mode and downward direction. An
 * empty context yields all defaults, while any other string without three slashes throws
 * PUserException.
 */
using System.Text.RegularExpressions;
using Renraro.Utils;
namespace Renraro.IO
{
    public class PExcel2ExportOptions
    {
        /// <summary>
        /// Leaves Sheet, StartCell, Mode, Direction and Context null.
        /// </summary>
        public PExcel2ExportOptions()
        {
        }

        public PExcel2ExportOptions(string context)
        {
            this.Context = context;

            // The groups are greedy and unanchored, so extra slashes end up in the sheet part.
            // "a/b/A1/INSERT/DOWN" gives Sheet "a/b", StartCell "A1", Mode "INSERT" and Direction
            // "DOWN". "Data/B2//" gives sheet Data at B2 with insert mode and down direction.
            var regExContext = new Regex(@"(.*)\/(.*)\/(.*)\/(.*)");
            var context2 = regExContext.Match(context);
            if (context2.Success)
            {
                string sheetsString = context2.Groups[1].ToString();

                string startCellString = context2.Groups[2].ToString();

                string modeString = context2.Groups[3].ToString();

                string directionString = context2.Groups[4].ToString();

                this.Sheet = setSheetsString(sheetsString);
                this.StartCell = setStartCellProperties(startCellString);
                this.Mode = setModeProperties(modeString);
                this.Direction = setDirectionProperties(directionString);
            }
            else
            {
                // Only an empty context may skip the pattern; it gets every default.
                if (!string.IsNullOrEmpty(context))
                {
                    throw new PUserException("Wrongly formated selection context, format syntax: {Sheet}/{StartCell}/{Mode}/{Direction}");
                }
                this.Sheet = setSheetsString("");
                this.StartCell = setStartCellProperties("");
                this.Mode = setModeProperties("");
                this.Direction = setDirectionProperties("");
            }
        }

        public string Sheet { get; }
        public PStartCell StartCell { get; }
        public PMode Mode { get; }
        public PDirection Direction { get; }
        public string Context { get; }

        private static string setSheetsString(string sheetString)
        {
            if (string.IsNullOrEmpty(sheetString))
            {
                return "1";
            }
            return sheetString;
        }

        private static PStartCell setStartCellProperties(string startCellString)
        {
            if (!string.IsNullOrEmpty(startCellString))
            {
                return new PStartCell(startCellString);
            }
            return new PStartCell("A1");
        }

        private static PMode setModeProperties(string modeString)
        {
            if (!string.IsNullOrEmpty(modeString))
            {
                return new PMode(modeString);
            }
            return new PMode(PMode.ModeType.INSERT);
        }

        private static PDirection setDirectionProperties(string direcionString)
        {
            if (!string.IsNullOrEmpty(direcionString))
            {
                return new PDirection(direcionString);
            }
            return new PDirection(PDirection.DirectionType.DOWN);
        }
    }
}
