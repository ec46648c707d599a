/*
 * Holds the settings for reading fixed-width text and parses them from a slash-separated string:
 * break positions, header flag, decimal separator, then date format, each part after the first
 * optional. A quick culture code, da or us, in the second or third part ends parsing at once. For
 * example, 5S,12N,20/0/./yyyy/MM/dd gives breaks 5, 12 and 20 typed S, N and A, no header row, a
 * decimal point and the date format yyyy/MM/dd.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Renraro.IO;

public class PFixedWidthOptions
{
    public enum ColumnType
    {
        S= 1, // String
        N= 2, // Number
        D= 4, // Date
        /// <summary>
        /// A combines the S, N and D flags, so HasFlag checks accept every kind for it.
        /// </summary>
        A= 7,  // Automatic = S + N + D
    }

    public static PFixedWidthOptions Parse(string options)
    {
        PFixedWidthOptions fwOptions = new PFixedWidthOptions();

        if (string.IsNullOrEmpty(options)) return fwOptions;
        
        string[] split = options.Split('/');

        string splitValue = "";

        // 1.
        if (!tryGetArrayValue(split, 0, ref splitValue)) throw new Exception("BreakPositions must be specified to read FixedWidth format");

        string[] breakPositions = splitValue.Split(new char[]{','});

        // Set breakpositions
        fwOptions.BreakPositions = breakPositions.Select(x => Convert.ToInt32(Regex.Match(x, @"(\d+)").Value)).ToArray();
        // The first run of letters names the type, case-insensitively; missing or unknown letters
        // give A.
        fwOptions.ColumnsType = breakPositions.Select(x => Enum.TryParse(Regex.Match(x, @"([a-zA-Z]+)").Value, true, out ColumnType ct) ? ct : ColumnType.A).ToArray();
        
        // 2.
        bool continuePosNext = tryGetArrayValue(split, 1, ref splitValue);
        if (!continuePosNext) return fwOptions;

        bool continueQuick = tryQuick(splitValue, fwOptions);
        if (continueQuick) return fwOptions;
        
        // Any other value, such as 1, keeps headers on.
        if (splitValue == "0" || splitValue.ToLower() == "false") fwOptions.HeadersOnFirstRow = false;

        // --- Next position ---
        continuePosNext = tryGetArrayValue(split, 2, ref splitValue);
        if (!continuePosNext) return fwOptions;

        continueQuick = tryQuick(splitValue, fwOptions);
        if (continueQuick) return fwOptions;
        
        // 3.
        splitValue = escape(splitValue);
        // An escape such as \t counts as one character once converted; an empty part keeps the
        // comma default.
        if (splitValue.Length > 1) throw new Exception("DecimalSeparator cannot be longer than 1 character");
        if (splitValue.Length == 1) fwOptions.DecimalSeparator = splitValue[0];

        // --- Next position ---
        continuePosNext = tryGetAllLastArrayValuesMerged(split, 3, ref splitValue);
        if (!continuePosNext) return fwOptions;
        
        // 4.
        fwOptions.DateFormat = splitValue;
        return fwOptions;
    }

    private static string escape(string value)
    {
        return value.Replace("\\t", "\t").Replace("\\n", "\n").Replace("\\r", "\r");
    }

    /// <summary>
    /// da means the defaults, which already are a comma and d-M-yyyy; us switches to a point and
    /// M-d-yyyy.
    /// </summary>
    private static bool tryQuick(string culture, PFixedWidthOptions fwOptions)
    {
        culture = culture.ToLower();
        if (culture == "da") return true;
        
        if (culture == "us")
        {
            fwOptions.DecimalSeparator = '.';
            fwOptions.DateFormat = "M-d-yyyy";
            return true;
        }
        return false;
    }

    private static bool tryGetArrayValue(string[] array, int index, ref string value)
    {
        if (index >= array.Length || index < 0) return false;            
        value = array[index];
        return true;
    }
    
    private static bool tryGetAllLastArrayValuesMerged(string[] array, int index, ref string value)
    {
        if (index >= array.Length || index < 0) return false;
        
        value = "";
        for (int i = index; i < array.Length; i++)
        {
            if (value.Length > 0) value += "/";
            value += array[i]; 
        }
        
        return true;
    }
    
    // Options
    public bool HeadersOnFirstRow = true;
    public int[] BreakPositions;
    public ColumnType[] ColumnsType;

    public char DecimalSeparator= ',';
    public string DateFormat= "d-M-yyyy";

}
