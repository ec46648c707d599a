/*
 * Formats values for text output. GetFormat hands out this object as the ICustomFormatter, so
 * String.Format with this provider sends every argument to Format, which ignores any format
 * string. Dates use the configured pattern, the listed numeric types use the chosen decimal
 * separator with no grouping, and everything else is formatted as en-US.
 */
using System;
using System.Globalization;

namespace Renraro.IO;

public class PFormatProvider : IFormatProvider, ICustomFormatter
{
    private char decimalSeparator= '.';
    private string dateFormat= "yyyy-MM-dd HH:mm:ss.fff";
    private NumberFormatInfo numberFormatter= new NumberFormatInfo();
    private CultureInfo usEN= new CultureInfo("en-US");
    
    public PFormatProvider(char decimalSeparator= '.', string dateFormat= "yyyy-MM-dd HH:mm:ss.fff")
    {
        this.decimalSeparator= decimalSeparator;
        numberFormatter.NumberDecimalSeparator= decimalSeparator.ToString() ?? "";
        numberFormatter.NumberGroupSeparator= "";
        
        this.dateFormat= dateFormat;
    }

    public object GetFormat(Type formatType)
    {
        return (formatType == typeof(ICustomFormatter)) ? this : null;
    }

    public string Format(string format, object arg, IFormatProvider formatProvider)
    {
        return Format(arg);
    }
    
    public string Format(object arg)
    {
        if (arg is DateTime)
            return String.Format("{0:" + dateFormat + "}", arg);
        
        if (arg is double || arg is float || arg is int || arg is long || arg is decimal || arg is short || arg is byte) 
            return String.Format(numberFormatter, "{0}", arg);
        
        return String.Format(usEN, "{0}", arg);
    }
}
