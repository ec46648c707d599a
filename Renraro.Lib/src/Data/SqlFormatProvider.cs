/*
 * Formats values as text for SQL or XML use and parses such text back into DateTime values. As a
 * custom formatter, Format picks a culture-invariant date pattern, either compact (sql) or dashed
 * (xml). The pattern drops trailing zero time parts, and other values are formatted with en-US.
 * ConvertStringToDateTimeAndFormat tries a fixed list of exact patterns for the chosen style and
 * returns the first that parses. Instances differ only in the style they use when a caller passes
 * none. The two static instances are ready-made providers for each style.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Renraro.Data {
    /// <summary>
    /// GetFormat hands back this instance as the ICustomFormatter. String.Format then sends every
    /// placeholder through Format, and any text after the colon, as in "{0:xml}", arrives as its
    /// format argument.
    /// </summary>
    public class SqlFormatProvider : IFormatProvider, ICustomFormatter {
        /// <summary>
        /// Style used when a placeholder or caller gives no format of its own, for example "{0}"
        /// with no format text.
        /// </summary>
        private string defaultFormat = "";
        /// <summary>
        /// Non-date values are formatted with en-US, so decimals come out with a point as
        /// separator.
        /// </summary>
        private CultureInfo usEN = new CultureInfo("en-US");



        public static System.IFormatProvider FormatProviderSql { get; private set; }
        public static System.IFormatProvider FormatProviderXml { get; private set; }

        public static DateTimeFormatInfo DateFormatter = new DateTimeFormatInfo();
        public static NumberFormatInfo NumberFormatter = new NumberFormatInfo();

        static SqlFormatProvider() {
            DateFormatter.DateSeparator = "yyyyMMDD";
            DateFormatter.TimeSeparator = "HH:mm:ss";

            NumberFormatter.NumberDecimalSeparator = ".";
            NumberFormatter.NumberGroupSeparator = "";


            // Built last in the static constructor, after the static formatter fields above have
            // been set up.
            FormatProviderSql = new SqlFormatProvider("sql");
            FormatProviderXml = new SqlFormatProvider("xml");
        }

        public SqlFormatProvider(string format) {
            this.defaultFormat = format;
        }

        public object GetFormat(Type formatType) {
            if (formatType == typeof(ICustomFormatter))
                return this;
            else
                return null;
        }

        public string Format(string format, object arg, IFormatProvider formatProvider) {
            if (string.IsNullOrEmpty(format)) {
                format = this.defaultFormat;
            }
            // Style names are matched without regard to case, so "SQL" and "Sql" both pick the sql
            // branch.
            string formatToLower = format.ToLower();
            switch (formatToLower) {
                case "sql":
                    if (arg is DateTime) {
                        var dt = (DateTime)arg;
                        // Checks run from the smallest time part up, so the longest needed pattern
                        // wins. For example, 08:30:00 with zero milliseconds fails the millisecond
                        // and second checks and passes the hour/minute check, giving "yyyyMMdd
                        // HH:mm". Exact midnight falls through to the date alone.
                        if (dt.Millisecond > 0) {
                            return String.Format(CultureInfo.InvariantCulture, "{0:yyyyMMdd HH:mm:ss.fff}", arg);
                        } else {
                            if (dt.Second > 0) {
                                return String.Format(CultureInfo.InvariantCulture, "{0:yyyyMMdd HH:mm:ss}", arg);
                            } else {
                                // Checking Hour as well keeps whole hours such as 14:00 from being
                                // cut down to the date.
                                if (dt.Minute > 0 || dt.Hour > 0) {
                                    return String.Format(CultureInfo.InvariantCulture, "{0:yyyyMMdd HH:mm}", arg);
                                } else {
                                    return String.Format(CultureInfo.InvariantCulture, "{0:yyyyMMdd}", arg);
                                }
                            }
                        }

                    } else {
                        return String.Format(usEN, "{0}", arg);
                    }
                // Same cascade as the sql branch, but with dashed dates. It uses a space rather
                // than "T" between date and time, which the parser's space patterns accept back.
                case "xml":
                    if (arg is DateTime) {
                        var dt = (DateTime)arg;
                        if (dt.Millisecond > 0) {
                            return String.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss.fff}", arg);
                        } else {
                            if (dt.Second > 0) {
                                return String.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss}", arg);
                            } else {
                                if (dt.Minute > 0 || dt.Hour > 0) {
                                    return String.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm}", arg);
                                } else {
                                    return String.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd}", arg);
                                }
                            }
                        }

                    } else {
                        return String.Format(usEN, "{0}", arg);
                    }
                default:
                    // Unknown style names are not rejected here. The value is written with en-US,
                    // and DateTimes get that culture's default pattern.
                    return String.Format(usEN, "{0}", arg);

            }



        }

        /// <summary>
        ///     converts variuys datetime strings (of standard forms) to datetimes, parsing with the invariant culture
        ///     (the culture the exporting provider writes with), whatever the current culture.
        /// </summary>
        /// <param name="dateTimeXmlString"></param>
        /// <returns></returns>
        public static DateTime ConvertStringToDateTimeAndFormat(string dateTimeXmlString,
                                                                      string format = "xml") {

            // Patterns are tried in list order. The first one that matches the whole string
            // exactly decides the result.
            List<string> formatList = new List<string>();
            string formatToLower = format.ToLower();
            switch (formatToLower) {
                case "sql":
                    formatList.Add("yyyyMMdd HH:mm:ss.fff");
                    // The shorter fraction patterns accept one or two millisecond digits as well
                    // as the three that Format writes.
                    formatList.Add("yyyyMMdd HH:mm:ss.ff");
                    formatList.Add("yyyyMMdd HH:mm:ss.f");
                    formatList.Add("yyyyMMdd HH:mm:ss");
                    formatList.Add("yyyyMMdd HH:mm");
                    formatList.Add("yyyyMMdd");
                    break;

                case "xml":
                    // The "T" is not a format specifier, so it must appear literally in the input.
                    formatList.Add("yyyy-MM-ddTHH:mm:ss.fff");
                    formatList.Add("yyyy-MM-ddTHH:mm:ss.ff");
                    formatList.Add("yyyy-MM-ddTHH:mm:ss.f");
                    formatList.Add("yyyy-MM-ddTHH:mm:ss");
                    formatList.Add("yyyy-MM-ddTHH:mm");

                    formatList.Add("yyyy-MM-dd HH:mm:ss.fff");
                    formatList.Add("yyyy-MM-dd HH:mm:ss.ff");
                    formatList.Add("yyyy-MM-dd HH:mm:ss.f");
                    formatList.Add("yyyy-MM-dd HH:mm:ss");
                    formatList.Add("yyyy-MM-dd HH:mm");
                    formatList.Add("yyyy-MM-dd");
                    break;

                default:
                    // Unlike Format, parsing rejects any style other than sql or xml.
                    throw new FormatException("Format type must be either sql or xml to convert a string to datetime");
            }

            foreach (var formatToTry in formatList) {
                DateTime result;
                if (singleTry(dateTimeXmlString, formatToTry, out result) == true) {
                    return result;
                }
            }

            // no other way
            throw new FormatException("String '" + dateTimeXmlString + "' cannot be interpreted as a datetime for format '" + format + "'");
        }

        /// <summary>
        /// An empty or null format falls back to this instance's default style, and then the static
        /// parser does the work.
        /// </summary>
        public DateTime ConvertStringToDateTime(string dateTimeXmlString, string format = null) {
            if (string.IsNullOrEmpty(format)) {
                format = this.defaultFormat;
            }

            DateTime result = ConvertStringToDateTimeAndFormat(dateTimeXmlString, format);
            return result;
        }


        private static bool singleTry(string dateTimeXmlString, string formatToTry, out DateTime result) {
            DateTime resultLocal;
            // DateTimeStyles.None allows no surrounding whitespace, and the parsed value has Kind
            // Unspecified.
            bool ret = DateTime.TryParseExact(dateTimeXmlString,
                                              formatToTry,
                                              CultureInfo.InvariantCulture,
                                              DateTimeStyles.None,
                                              out resultLocal);

            result = resultLocal;
            return ret;
        }

        public static string FormatDateForSql(System.DateTime value) {
            // A fresh instance is made per call; the explicit "sql" format makes its default style
            // irrelevant.
            var formatProvider = new SqlFormatProvider("sql");
            String formattedDate = formatProvider.Format("sql", value, null);
            return formattedDate;
        }
    }


}
