/*
 * Holds a cell position, parsed from a reference like AB12: all the letters form the column and
 * all the digits form the row.
 */
using System.Linq;

namespace Renraro.IO;

public class PStartCell
{
    public PStartCell(int colIndex, int rowIndex)
    {
        RowIndex= rowIndex;
        ColIndex= colIndex;
    }

    public PStartCell(string context)
    {
        ColIndex = GetColumnNumber(new string(context.Where(s => char.IsLetter(s)).ToArray()));
        RowIndex = int.Parse(new string(context.Where(s => char.IsDigit(s)).ToArray()));
    }

    public int RowIndex { get; }
    public int ColIndex { get; }
    
    /// <summary>
    /// Reads letters as base-26 digits with A as 1: AB gives 1*26 + 2 = 28.
    /// </summary>
    private int GetColumnNumber(string name)
    {
        int number = 0;
        int pow = 1;
        for (int i = name.Length - 1; i >= 0; i--)
        {
            number += (name[i] - 'A' + 1) * pow;
            pow *= 26;
        }
   
        return number;
    }
}
