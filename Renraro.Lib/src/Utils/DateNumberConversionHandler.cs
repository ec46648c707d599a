/*
 * Converts imported values to double and DateTime and back to strings, using three settings given
 * at construction. A non-null culture decides both numbers and dates. Otherwise numbers use a
 * culture built from the separator settings, or the current culture, and dates use either a fixed
 * set of exact patterns or general parsing. The fields are public and read again on every call, so
 * changing them later changes all later conversions. Exact date parsing accepts slash or dash
 * separators and unpadded parts, but formatting always writes the zero-padded pattern.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Renraro.Model;

namespace Renraro.Utils
{
    public class DateNumberConversionHandler
    {
        /// <summary>
        /// When non-null, this takes priority over both DateFormat and NumberFormat for every
        /// conversion.
        /// </summary>
        public CultureInfo DataCulture;
        /// <summary>
        /// Consulted only when DataCulture is null; Auto means the general current-culture
        /// conversion is used.
        /// </summary>
        public ImportDateFormat DateFormat;
        /// <summary>
        /// Consulted only when DataCulture is null; null here falls back to the current culture.
        /// </summary>
        public NumberFormatParams NumberFormat;

        public DateNumberConversionHandler(CultureInfo dataCulture, ImportDateFormat dateFormat, NumberFormatParams numberFormat)
        {
            DataCulture = dataCulture;
            DateFormat = dateFormat;
            NumberFormat = numberFormat;
        }

        public double ParseNumber(object oNumber)
        {
            double d = Convert.ToDouble(oNumber, getCultureToUseForNumbers().NumberFormat);
            return d;
        }

        public string NumberToString(double number)
        {
            // "G" never writes group separators, so only the decimal separator of the chosen
            // culture shows, e.g. 1234.5 with decimal "," becomes "1234,5".
            string s = number.ToString("G", getCultureToUseForNumbers());
            return s;
        }

        /// <summary>
        /// Precedence is DataCulture, then NumberFormat, then the current culture; the result is
        /// computed again on each call.
        /// </summary>
        private CultureInfo getCultureToUseForNumbers()
        {
            CultureInfo cultureInfo;

            if (DataCulture != null)
            {
                cultureInfo = DataCulture;
            }
            else
            {
                if (NumberFormat != null)
                {
                    cultureInfo = createCultureBasedOnNumberFormat(NumberFormat);
                }
                else
                {
                    cultureInfo = CultureInfo.CurrentCulture;
                }
            }

            return cultureInfo;
        }

        private static CultureInfo createCultureBasedOnNumberFormat(NumberFormatParams numberFormat)
        {
            // A new instance is built on every call, so its NumberFormat is writable and no shared
            // culture is changed; all settings other than the two separators come from "en".
            CultureInfo culture = new CultureInfo("en", useUserOverride: true);
            culture.NumberFormat.NumberDecimalSeparator = numberFormat.DecimalSeparator;
            culture.NumberFormat.NumberGroupSeparator = numberFormat.GroupSeparator;
            return culture;
        }

        /// <summary>
        /// The three branches follow the same precedence as DateToString, so a value written by
        /// that method is parsed back under the same settings.
        /// </summary>
        public DateTime ParseDate(object oDate)
        {
            if (DataCulture != null)
            {
                DateTime dt = Convert.ToDateTime(oDate, DataCulture.DateTimeFormat);
                return dt;
            }
            else
            {
                if (DateFormat != ImportDateFormat.Auto)
                {
                    // The cast requires a string here; any other input type throws instead of
                    // being converted.
                    DateTime dt = parseDateFormatDate((string)oDate);
                    return dt;
                }
                else
                {
                    // Auto parses with the current culture, so the same text can give different
                    // dates on machines with different settings.
                    DateTime dt = Convert.ToDateTime(oDate);
                    return dt;
                }
            }
        }

        /// <summary>
        /// Converting back to text uses the same precedence as ParseDate: DataCulture first, then
        /// DateFormat, then the current culture.
        /// </summary>
        public string DateToString(DateTime date)
        {
            string strDate;
            if (DataCulture != null)
            {
                strDate = Convert.ToString(date, DataCulture.DateTimeFormat);
            }
            else
            {
                if (DateFormat != ImportDateFormat.Auto)
                {
                    string format = getImportDateFormatAsString();
                    // The invariant culture keeps "/" as a literal slash, so
                    // DmyWithSeparators4Digits writes day 5 of month 3 as "05/03/" plus four year
                    // digits.
                    strDate = date.ToString(format, CultureInfo.InvariantCulture);
                }
                else
                {
                    strDate = Convert.ToString(date, CultureInfo.CurrentCulture.DateTimeFormat);
                }
            }
            return strDate;
        }

        /// <summary>
        /// Gives a single canonical output pattern for each format, whereas parseDateFormatDate
        /// accepts several input variants for the same format.
        /// </summary>
        private string getImportDateFormatAsString()
        {
            string s = null;
            switch (DateFormat)
            {
                case ImportDateFormat.DmyWithSeparators2Digits:
                    s = "dd/MM/yy";
                    break;
                case ImportDateFormat.DmyWithSeparators4Digits:
                    s = "dd/MM/yyyy";
                    break;
                case ImportDateFormat.MdyWithSeparators2Digits:
                    s = "MM/dd/yy";
                    break;
                case ImportDateFormat.MdyWithSeparators4Digits:
                    s = "MM/dd/yyyy";
                    break;
                case ImportDateFormat.YdmWithSeparators2Digits:
                    s = "yy/dd/MM";
                    break;
                case ImportDateFormat.YmdWithSeparators2Digits:
                    s = "yy/MM/dd";
                    break;
                case ImportDateFormat.YdmWithSeparators4Digits:
                    s = "yyyy/dd/MM";
                    break;
                case ImportDateFormat.YmdWithSeparators4Digits:
                    s = "yyyy/MM/dd";
                    break;
                case ImportDateFormat.YmdWithSeparatorsWithTime:
                    // This output pattern has no offset specifier, while every parse pattern for
                    // this format ends in K.
                    s = "yyyy/MM/ddTHH:mm:ss";
                    break;
                // Auto never reaches here, because DateToString checks for it before calling this
                // method.
                default:
                    throw new Exception(String.Format("Unknown {0} '{1}'", "ImportDateFormat", DateFormat));
            }
            return s;
        }

        /// <summary>
        /// Collects every pattern accepted for the current DateFormat, and ParseExact succeeds if
        /// the text matches any one of them. Single-letter parts such as "d" and "M" also accept
        /// two digits, so "5/3/21" and "05-03-21" both parse as DmyWithSeparators2Digits.
        /// </summary>
        private DateTime parseDateFormatDate(string strDate)
        {
            List<string> formatStrings = new List<string>();
            // Auto and any other value not listed throw, so ParseDate only calls this method after
            // it has excluded Auto.
            switch (DateFormat)
            {
                case ImportDateFormat.DmyWithSeparators2Digits:
                    formatStrings.Add("dd/MM/yy");
                    formatStrings.Add("d/M/y");
                    formatStrings.Add("dd-MM-yy");
                    formatStrings.Add("d-M-y");
                    break;
                case ImportDateFormat.DmyWithSeparators4Digits:
                    formatStrings.Add("dd/MM/yyyy");
                    formatStrings.Add("d/M/yyyy");
                    formatStrings.Add("dd-MM-yyyy");
                    formatStrings.Add("d-M-yyyy");
                    break;
                case ImportDateFormat.MdyWithSeparators2Digits:
                    formatStrings.Add("MM/dd/yy");
                    formatStrings.Add("M/d/y");
                    formatStrings.Add("MM-dd-yy");
                    formatStrings.Add("M-d-y");
                    break;
                case ImportDateFormat.MdyWithSeparators4Digits:
                    formatStrings.Add("MM/dd/yyyy");
                    formatStrings.Add("M/d/yyyy");
                    formatStrings.Add("MM-dd-yyyy");
                    formatStrings.Add("M-d-yyyy");
                    break;
                case ImportDateFormat.YdmWithSeparators2Digits:
                    formatStrings.Add("yy/dd/MM");
                    formatStrings.Add("y/d/M");
                    formatStrings.Add("yy-dd-MM");
                    formatStrings.Add("y-d-M");
                    break;
                case ImportDateFormat.YmdWithSeparators2Digits:
                    formatStrings.Add("yy/MM/dd");
                    formatStrings.Add("y/M/d");
                    formatStrings.Add("yy-MM-dd");
                    formatStrings.Add("y-M-d");
                    break;
                case ImportDateFormat.YdmWithSeparators4Digits:
                    formatStrings.Add("yyyy/dd/MM");
                    formatStrings.Add("yyyy/d/M");
                    formatStrings.Add("yyyy-dd-MM");
                    formatStrings.Add("yyyy-d-M");
                    break;
                case ImportDateFormat.YmdWithSeparators4Digits:
                    formatStrings.Add("yyyy/MM/dd");
                    formatStrings.Add("yyyy/M/d");
                    formatStrings.Add("yyyy-MM-dd");
                    formatStrings.Add("yyyy-M-d");
                    break;
                case ImportDateFormat.YmdWithSeparatorsWithTime:
                    // The literal T and the space variants let both ISO-style and space-separated
                    // timestamps through; the ".fff" variants require exactly three fraction
                    // digits.
                    formatStrings.Add("yyyy/MM/ddTHH:mm:ssK");
                    formatStrings.Add("yyyy/M/dTHH:mm:ssK");
                    formatStrings.Add("yyyy-MM-ddTHH:mm:ssK");
                    formatStrings.Add("yyyy-M-dTHH:mm:ssK");
                    formatStrings.Add("yyyy/MM/dd HH:mm:ssK");
                    formatStrings.Add("yyyy/M/d HH:mm:ssK");
                    formatStrings.Add("yyyy-MM-dd HH:mm:ssK");
                    formatStrings.Add("yyyy-M-d HH:mm:ssK");
                    formatStrings.Add("yyyy/MM/ddTHH:mm:ss.fffK");
                    formatStrings.Add("yyyy/M/dTHH:mm:ss.fffK");
                    formatStrings.Add("yyyy-MM-ddTHH:mm:ss.fffK");
                    formatStrings.Add("yyyy-M-dTHH:mm:ss.fffK");
                    formatStrings.Add("yyyy/MM/dd HH:mm:ss.fffK");
                    formatStrings.Add("yyyy/M/d HH:mm:ss.fffK");
                    formatStrings.Add("yyyy-MM-dd HH:mm:ss.fffK");
                    formatStrings.Add("yyyy-M-d HH:mm:ss.fffK");
                    break;
                default:
                    throw new Exception(String.Format("Unknown {0} '{1}'", "ImportDateFormat", DateFormat));
            }

            DateTime dt;
            if (DateFormat == ImportDateFormat.YmdWithSeparatorsWithTime)
            {
                // AssumeUniversal treats text without an offset as UTC, and AdjustToUniversal
                // shifts any given offset to UTC, so "...T12:00:00+02:00" gives 10:00 with Kind
                // Utc.
                dt = DateTimeOffset.ParseExact(strDate, formatStrings.ToArray(), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal).UtcDateTime;
            }
            else
            {
                // The invariant culture makes "/" match a literal slash, and DateTimeStyles.None
                // rejects leading or trailing whitespace.
                dt = DateTime.ParseExact(strDate, formatStrings.ToArray(), CultureInfo.InvariantCulture, DateTimeStyles.None); // dt will now have Kind DateTimeKind.Unspecified
            }
            return dt;
        }
    }
}
