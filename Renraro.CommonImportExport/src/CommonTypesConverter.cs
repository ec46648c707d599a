/*
 * An abstract base that leaves every ICommonTypesConverter conversion between strings and DateTime
 * or double values to derived classes.
 */
using System;

namespace Renraro.CommonImportExport
{
    public abstract class CommonTypesConverter : ICommonTypesConverter
    {
        public abstract DateTime StringToDate(string s);
        public abstract string DateToToString(DateTime d);

        public abstract double StringToDouble(string s);
        public abstract string DoubleToString(double d);
    }
}
