/*
 * Names three Excel file format generations, from Excel 5 to Excel 2007.
 */
using System.Windows.Forms;

namespace Renraro.IO
{
    public enum PExcelFormat
    {
        Excel5,
        Excel97,
        Excel2007
    }
}
