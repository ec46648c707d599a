/*
 * Declares two-way conversions between strings and DateTime or double values, leaving the string
 * format to implementations.
 */
using System;

namespace Renraro.CommonImportExport
{
    public interface ICommonTypesConverter
    {
        string DateToToString(DateTime importValue);
        DateTime StringToDate(string importValue);

        string DoubleToString(double importValue);
        double StringToDouble(string importValue);
    }
}
