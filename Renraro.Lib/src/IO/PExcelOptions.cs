/*
 * Import and export settings; a HeaderRowNumber below 1 means no header row.
 */
using Renraro.Utils;

namespace Renraro.IO
{
    public class PExcelOptions
    {
        public string Title;
        public int HeaderRowNumber = 1;
        public int FirstDataRowNumber = 2;
        public string MissingColumnMessage = "<Missing column name>";
    }
}
